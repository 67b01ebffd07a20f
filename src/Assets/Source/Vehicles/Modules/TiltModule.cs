using UnityEngine;

using Assets.Source.Vehicles.Base;
using Assets.Source.Vehicles.Components;
using Assets.Source.InputControl.Base;


namespace Assets.Source.Vehicles.Modules
{
    /// <summary> This module is responsible for the body tilt action of the car.
    /// </summary>
    /// 
    public class TiltModule : IModule
    {
        #region Private Properties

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

        /// <summary> Tilt to be applied forward.
        /// </summary>
        private float _tiltForward;

        /// <summary> Tilt to be applied sideways.
        /// </summary>
        private float _tiltSide;

        /// <summary> Value denotes the tilt that occurs during the gear shift.
        /// It is uncontrollable by the player.
        /// </summary>
        public float _tiltFwAutoInput;

        /// <summary> Value is equal to the forward tilt amount times control drive 
        /// input times negative value, this control is under the player.
        /// </summary>
        public float _manualTiltFwInput;

        /// <summary> This bool is checked upon to see if the 
        /// auto tilt is rising, lets the system know where forward tilt 
        /// should be in alignment with the user input.
        /// </summary>
        private bool _hasTiltAutoReachedTop;

        /// <summary> This bool is checked upon to see if the 
        /// auto tilt is rising, lets the system know where forward tilt 
        /// should be in alignment with the user input.
        /// </summary>
        private bool _hasTiltAutoReachedBot;

        /// <summary> Fields used to apply tilts.
        /// </summary>
        private Vector3 _tiltEulers;

        /// <summary> Final and smoothe values used for tilting.
        /// </summary>
        private Quaternion _tiltRotation;

        /// <summary> Final and smoothe values used for tilting.
        /// </summary>
        private float _smoothTiltForward;

        /// <summary> Final and smoothe values used for tilting.
        /// </summary>
        private float _smoothTiltFwVel;

        /// <summary> Final and smoothe values used for tilting.
        /// </summary>
        private float _smoothTiltSide;

        /// <summary> Final and smoothe values used for tilting.
        /// </summary>
        private float _smoothTiltSideVel;

        /// <summary> This value should aggregate the total tilt delay over the
        /// course of the player interaction with the tilt system.
        /// </summary>
        private float _forwardTiltDelay = 2f;

        /// <summary> This should be less than the forDwardTiltDelay.
        /// Since it represents how long the tilt should take
        /// should the player turn the vehicle.
        /// </summary>
        private float _sideTiltDelay = 1f;
        #endregion
        #region Public Methods

        /// <summary> Constructor is within use when an instance of this object is created.
        /// The instance is held within the respective brain object (vehicle,AI).
        /// </summary>
        public TiltModule(BasePlayerCar master,
                                     Controls controls)
        {
            this.master = master;
            this.controls = controls;
        }

        /// <summary> This method servers as both a mechanism to update the module but
        /// more importantly, the individual values of this module. This method
        /// should be called within the update brain subclass hook.
        /// </summary>
        /// <param name="controls">Controls.</param>
        public void updateModule(Controls controls)
        {
            // Example: forwardTiltAmount 5 with full throttle gives -5 degrees pitch; braking
            // gives a positive pitch.
            _manualTiltFwInput = master.carPhysics.forwardTiltAmount * controls.driveInput * -1f;
            // During a gear change the automatic pitch replaces the player's input.
            _tiltForward = master.IsChangingGear ? _tiltFwAutoInput : _manualTiltFwInput;
            _tiltSide = master.carPhysics.sideTiltAmount * master.HorizontalVelocityDelta;

            // Skipped when deltaTime is 0, for example at time scale 0, which would pass a smooth
            // time of 0.
            if (Time.deltaTime > 0)
            {
                // The smooth time is a couple of frames long and shrinks at higher frame rates.
                // Example: deltaTime 0.016 gives 0.032 s forward and 0.016 s sideways.
                _smoothTiltForward = Mathf.SmoothDamp(_smoothTiltForward,
                                                                   _tiltForward,
                                                                   ref _smoothTiltFwVel,
                                                                   Time.deltaTime * _forwardTiltDelay);

                _smoothTiltSide = Mathf.SmoothDamp(_smoothTiltSide,
                                                                 _tiltSide,
                                                                 ref _smoothTiltSideVel,
                                                                 Time.deltaTime * _sideTiltDelay);
            }

            _tiltEulers.x = _smoothTiltForward;
            // The body's current world yaw is kept, so only pitch and roll are replaced.
            _tiltEulers.y = master.carBody.vehicleBodyTransform.rotation.eulerAngles.y;
            _tiltEulers.z = _smoothTiltSide;

            _tiltRotation = Quaternion.Euler(_tiltEulers);

            master.carBody.vehicleBodyTransform.rotation = _tiltRotation;

            // This frame's tilt already used last frame's automatic value. It rises at 2 per
            // second to at least 0.7, about 0.35 s, then falls back to 0 in about as long.
            if (master.IsChangingGear)
            {
                if (!_hasTiltAutoReachedTop)
                {
                    _tiltFwAutoInput += Time.deltaTime * 2f;

                    if (_tiltFwAutoInput >= 0.7f)
                    {
                        _hasTiltAutoReachedBot = false;
                        _hasTiltAutoReachedTop = true;
                    }
                }

                // Can run in the same frame the top is reached, starting the fall at once.
                if (_hasTiltAutoReachedTop && !_hasTiltAutoReachedBot)
                {
                    _tiltFwAutoInput -= Time.deltaTime * 2f;

                    if (_tiltFwAutoInput <= 0f)
                    {
                        _hasTiltAutoReachedBot = true;
                        _hasTiltAutoReachedTop = false;
                        // Ends the gear change, which lets SpeedModule apply throttle and brake
                        // again.
                        master.IsChangingGear = false;
                    }
                }

                // Keeps the automatic pitch within 0 to 0.75 degrees.
                _tiltFwAutoInput = Mathf.Clamp(_tiltFwAutoInput, 0f, 0.75f);
            }
            else
            {
                // Outside a gear change the automatic value is always 0, so the next shift starts
                // from 0.
                _tiltFwAutoInput = 0f;
            }         
        }


        /// <summary> This method initializes the required members of this object.
        /// It is typically to load the appropriate values, in this case they
        /// are mostly local values.
        /// </summary>
        public void initializeModule()
        {
            _tiltFwAutoInput = 0f;
            _tiltEulers    = Vector3.zero;
            _tiltRotation  = Quaternion.identity;
        }
        #endregion
    }
}
