using UnityEngine;

using Assets.Source.Vehicles.Base;
using Assets.Source.Vehicles.Components;

using Assets.Source.InputControl.Base;

using Assets.Source.DataControl.GameData;

using Assets.Source.Game.Race;
using TrafficRacerUtility;


namespace Assets.Source.Vehicles.Modules
{
    /// <summary> This module is resonsible for aggregating steering data from the 
    /// controls module and relaying that informatino to the respective vehicle
    /// components.
    /// </summary>
    public class HandlingModule : IModule
    {
        #region Public Properties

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
        #region Private Properties

        /// <summary> Handling minimal value to be used during car handling calculations.
        /// </summary>
        private float _handlingMinTargetVal;

        /// <summary> Handling maximum value to be used during car handling calculations.
        /// </summary>
        private float _handlingMaxTargetVal;

        /// <summary> Current car health and performance upgrade value,
        /// calculated within intialiseModule.
        /// </summary>
        private float _handlingUpgradeContrVal;

        /// <summary> Value to be used to "tweak" final performance settings, obtained
        /// via GameDataContainer object.
        /// </summary>
        private float _handlingTweakVal;

        /// <summary> Minimal value to be used within the car stats system. Identical to 
        /// one value found within the SpeedModule.
        /// </summary>
        private float _minUpgradeVal;

        /// <summary> Maximum value to be used within the car stat system.
        /// </summary>
        private float _maxUpgradeVal = 100f;

        /// <summary> Value obtained from GameDataContainer to represent the angle in
        /// which the vehicle should be tilted during steering, applies model turn.
        /// </summary>
        private float _turnAngle;

        /// <summary> Turn angle multiplied by the steer value.
        /// </summary>
        private float _turnDegreesApplied;

        /// <summary> Vector used to aply the steer magnitude.
        /// </summary>
        private Vector3 _steerVector = Vector3.zero;

        /// <summary> Euler angles to be used to apply model turn.
        /// </summary>
        private Vector3 _turnEulers = Vector3.zero;

        /// <summary> Quaternion object used for model turn.
        /// </summary>
        private Quaternion _turnRotation = Quaternion.identity;
        #endregion
        #region Public Methods

        /// <summary> Constructor is within use when an instance of this object is created.
        /// The instance is held within the respective brain object (vehicle,AI).
        /// </summary>
        public HandlingModule(BasePlayerCar master,
                                       Controls controls)
        {
            // Until initializeModule runs, _handlingUpgradeContrVal is 0, so steer moves nothing.
            this.master = master;
            this.controls = controls;
        }

        /// <summary> This method incorporates the update handling module functionalities
        /// and intializes them properly.
        /// </summary>
        public void updateModule(Controls controls)
        {
            // steer writes master.SteerValue, which turnBodyOnSteer reads; reversing the order
            // would turn the body by last frame's steer.
            steer(controls);
            turnBodyOnSteer();
        }

        /// <summary> This method intializes the necessary member variables to make
        /// this module function properly and within the necessary boarders.
        /// </summary>
        public void initializeModule()
        {
            // Reset from the specs on every initialization, discarding any earlier value.
            master.CurrentHandlingVal = master.carSpecs.handling;
            _handlingMinTargetVal = GameDataContainer.instance.minHandlingMappedApplyVal;
            _handlingMaxTargetVal = GameDataContainer.instance.maxHandlingMappedApplyVal;
            // Source range is 0 to 100, since _minUpgradeVal is never assigned and stays 0; the
            // target range comes from GameDataContainer.
            _handlingUpgradeContrVal = UtilityMethods.getMappedValue(master.CurrentHandlingVal,
                                                                  _minUpgradeVal,
                                                                  _maxUpgradeVal,
                                                                  _handlingMinTargetVal,
                                                                  _handlingMaxTargetVal);
            // The tweak value is GameDataContainer.translateSpeed, shared with whatever else reads
            // that setting.
            _handlingTweakVal = GameDataContainer.instance.translateSpeed;
            _turnAngle = GameDataContainer.instance.steerBodyTurnAngle;
        }

        #endregion
        #region Private Methods

        /// <summary> This method handles the steer functionality and 
        /// relays the magnitude value to the wheels in order to
        /// correctly apply the turn.
        /// </summary>
        private void steer(Controls controls)
        {
            master.SteerValue = controls.steerInput;
            // Sideways offset for this frame. Example: steer 1, mapped handling 2, tweak 5,
            // deltaTime 0.02 gives 0.2 units. Space.World moves along world x whatever the car's
            // yaw.
            _steerVector.x = master.SteerValue * _handlingUpgradeContrVal * _handlingTweakVal * Time.deltaTime;
            master.cTransform.Translate(_steerVector, Space.World);
        }

        /// <summary> This method handing not only the vehicle body on
        /// steer turn logic, but also emplys the required checks.
        /// </summary>
        private void turnBodyOnSteer()
        {
            // Example: steer 0.5 with a 10 degree turn angle gives a 5 degree yaw.
            _turnDegreesApplied = master.SteerValue * _turnAngle;
            _turnEulers.x = 0f;
            // A bumper hit forces the yaw to 0 while the sideways translation still applies.
            _turnEulers.y = master.WasBumperHit ? 0f : _turnDegreesApplied;
            _turnEulers.z = 0f;
            _turnRotation = Quaternion.Euler(_turnEulers);
            // Absolute rotation: pitch and roll of cTransform are always 0, and the yaw does not
            // build up over frames.
            master.cTransform.rotation = _turnRotation;
        }

        #endregion
    }   
}
