using UnityEngine;

using Assets.Source.Vehicles.Base;
using Assets.Source.InputControl.Base;

using Assets.Source.Vehicles.Components;



namespace Assets.Source.Vehicles.Modules
{
    /// <summary> This class represents the entire movement 
    /// based module.
    /// </summary>
    public class MotionModule : IModule
    {
        #region Public Member

        /// <summary> This is a private versio of the the master regarding 
        /// this module. The setter and getter are used to access the hidden
        /// copy.
        /// </summary>
        private BasePlayerCar _master;

        /// <summary> Master is the car whom this class is affecting. It acts
        /// as the owner of this module, taking into consideration that the modules
        /// itself is a part of the "brain", so to speak.
        /// </summary>
        public BasePlayerCar master
        {
            set { _master = value; }
            get { return _master; }
        }

        /// <summary> The controls private member is the 
        /// controls unit relegated to the modules.
        /// </summary>
        private Controls _controls;

        /// <summary> The public version of the Controls member.
        /// It behaves akin to the private component.
        /// </summary>
        /// <value>The controls.</value>
        public Controls controls
        {
            set { _controls = value; }
            get { return _controls; }
        }

        #endregion

        #region Public Methods

        /// <summary> Constructor is within use when an instance of this object is created.
        /// The instance is held within the respective brain object (vehicle,AI).
        /// </summary>
        public MotionModule(BasePlayerCar master,
                                     Controls controls)
        {
            this.master = master;
            this.controls = controls;
        }

        /// <summary> Method is in charge of updating the module and its respective
        /// components.
        /// </summary>
        public void updateModule(Controls controls)
        {
            // Front axles spin and steer, rear axles only spin; any other axle type is left
            // untouched.
            foreach(Axle a in master.carWheels.axles)
            {
                if(a.axleType == Axle.AXLE.FRONT)
                {
                    // Spin uses the raw speed, not the 2.2 times real speed, so the wheel
                    // multiplier is tuned against raw units.
                    a.leftWheel.spinWheel(master.RawDrivingSpeed);
                    a.rightWheel.spinWheel(master.RawDrivingSpeed);
                    // Both front wheels get the same angle each frame, so left and right always
                    // match.
                    a.leftWheel.turnWheel(master.WheelTurnAngle);
                    a.rightWheel.turnWheel(master.WheelTurnAngle);
                }

                if(a.axleType == Axle.AXLE.REAR)
                {
                    a.leftWheel.spinWheel(master.RawDrivingSpeed);
                    a.rightWheel.spinWheel(master.RawDrivingSpeed);
                }
            }
        }

        /// <summary>
        /// Nothing to prepare; every value is read from master on each update.
        /// </summary>
        public void initializeModule()
        {
        }

        #endregion
    }
}
