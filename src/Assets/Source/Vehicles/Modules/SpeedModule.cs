using System;
using UnityEngine;

using DG.Tweening;

using Assets.Source.Vehicles.Base;
using Assets.Source.Vehicles.Components;
using Assets.Source.InputControl.Base;

using Assets.Source.DataControl.GameData;
using Assets.Source.Game.Race;
using TrafficRacerUtility;


namespace Assets.Source.Vehicles.Modules{ 
    /// <summary>  This module aggregates the power sources involved within the vehicle
    /// which in unity is represented by throttle. Throttle is how fast a car can
    /// move.
    /// </summary>
    public class SpeedModule : IModule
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

        /// <summary> Minimal speed value to be relayed to the unity World
        /// with no additional calcualtions. The unity world will factor in the value during its
        /// calcuations.
        /// </summary>
        private float _minRawSpeed;

        /// <summary> Minimal target value to be used during throttle calculations.
        /// This value is obtained from the GameDataContainer Object.
        /// </summary>
        private float _speedMinTargetVal;

        /// <summary> Maximum target value to be used during throttle calculations.
        /// This value is obtained from the GameDataContainer Object.
        /// </summary>
        private float _speedMaxTargetVal;

        /// <summary> This is the calculated speed value determining how strong the
        /// power source, throttle should be. It is obtained via mapping within the
        /// initialize method.
        /// </summary>
        private float _speedUpgradeContrVal;

        /// <summary> Minimal target value to be used during Brake calculations.
        /// This value is obtained from the GameDataContainer Object.
        /// </summary>
        private float _brakingMinTargetVal;

        /// <summary> Maximum target value to be used during Brake calculations.
        /// This value is aobtained from the GameDataContainer Object.
        /// </summary>
        private float _brakingMaxTargetVal;

        /// <summary> Current car health and performance upgrade value,
        /// calculated within intialiseModule.
        /// </summary>
        private float _brakingUpgradeContrVal;

        /// <summary> Value to be used to "tweak" final performance settings, obtained
        /// via GameDataContainer object.
        /// </summary>
        private float _brakingTweakVal;

        /// <summary> Minimal value to be used within the car stats system. This
        /// will always remain 0.
        /// </summary>
        private float _minUpgradeVal;

        /// <summary> Maximum value to be used within the car stat system.
        /// This will always be 100.
        /// </summary>
        private float _maxUpgradeVal = 100f;

        /// <summary> Value to be used throughout the upcoming calculations.
        /// Signifies the natural decrease in forward movement.
        /// Similar to drag, except in our case we want this, normal drag 
        /// wont suffice.
        /// </summary>
        private float _dropSpeedIntensity;
        #endregion
        #region Public Methods

        /// <summary> Constructor is within use when an instance of this object is created.
        /// The instance is held within the respective brain object (vehicle,AI).
        /// </summary>
        public SpeedModule(BasePlayerCar master,
                                     Controls controls)
        {
            this.master = master;
            this.controls = controls;
        }

        /// <summary> This method updates the entire speed module and its functionalities,
        /// including calculations. To be called within subclass.
        /// </summary>
        public void updateModule(Controls controls)
        {
            // The drop runs after the clamp, so RawDrivingSpeed can sit up to one frame's drop
            // below _minRawSpeed until the next frame's clamp.
            updateAccelBrake(controls);
            restrictCurrentSpeed();
            updateDropSpeed();
        }

        /// <summary> This method intializes the necessary local object members. 
        /// Typically, values are obtained from various sources and applied.
        /// It should be noted that when mapping is used, source and target are used
        /// interchangeably. Source needs to contain the the value adhering to
        /// the source, whereas the target contains all source counterparts, but
        /// relevent to the one desired within the target.
        /// </summary>
        public void initializeModule()
        {
            // Both the floor used by restrictCurrentSpeed and the starting speed set below.
            _minRawSpeed = GameData.playerMinSpeed / GameData.rawToRealSpeedMultiplier;
            master.MaximalRawCarSpeed = master.carData.speedLimitVal;
            _speedMinTargetVal = GameDataContainer.instance.minSpeedMappedApplyVal;
            _speedMaxTargetVal = GameDataContainer.instance.maxSpeedMappedApplyVal;
            // Source range is 0 to 100 (_minUpgradeVal stays 0); the target range comes from
            // GameDataContainer.
            _speedUpgradeContrVal = UtilityMethods.getMappedValue(master.carSpecs.speed,
                                                               _minUpgradeVal,
                                                               _maxUpgradeVal,
                                                               _speedMinTargetVal,
                                                               _speedMaxTargetVal);
            _dropSpeedIntensity = GameDataContainer.instance.dropSpeedIntensity;
            // The car starts at the floor, not at 0.
            master.RawDrivingSpeed = _minRawSpeed;

            master.CurrentBrakingVal = master.carSpecs.braking;
            _brakingMinTargetVal = GameDataContainer.instance.minBrakingMappedApplyVal;
            _brakingMaxTargetVal = GameDataContainer.instance.maxBrakingMappedApplyVal;
            _brakingUpgradeContrVal = UtilityMethods.getMappedValue(master.CurrentBrakingVal,
                                                                _minUpgradeVal,
                                                                _maxUpgradeVal,
                                                                _brakingMinTargetVal,
                                                                _brakingMaxTargetVal);
            _brakingTweakVal = GameDataContainer.instance.brakingAmplifierValue;
        }

        public float getRealDrivingSpeed()
        {
            // Real speed is raw times 2.2. Example: raw 30 gives 66.
            return master.RawDrivingSpeed * GameData.rawToRealSpeedMultiplier;
        }
        #endregion
        #region Private Methods

        /// <summary> This method updates the values involved in the Accelatration update logic.
        /// For the most part, throttle is converted to a subset of the driving speed.
        /// A subset is used because it is a scalar value of the actual driving speed. This
        /// is the case for two reasons. Most importantly, we need to be able
        /// to tell wether a player is braking or accelerating. If we were to 
        /// finalize the drivingSpeed value per update, braking never would be
        /// identified. Hence the need for two outlets. One being the final
        /// value driving speed and the other the throttle/bucket that is used
        /// to update the final driving speed. Unity wont allow us to honor 
        /// this logic, so we need to manually allocate those two values.
        /// </summary>
        private void updateAccelBrake(Controls control)
        {
            // Taken before the auto-throttle below, so a negative input still counts as braking.
            master.IsBraking = control.driveInput < 0;

            // cruisespeed is divided by 2.2 into raw units. Example: cruisespeed 44 forces full
            // throttle below raw 20.2. driveInput is written back, so later readers of this
            // Controls see 1.
            if (!master.IsBraking &&
                 master.RawDrivingSpeed < ((master.carData.cruisespeed / GameData.rawToRealSpeedMultiplier) + 0.2f))
            {
                control.driveInput = 1;
            }

            // Read after the override, so auto-throttle counts as gas and suppresses the drop
            // speed.
            master.IsGivingGas = control.driveInput > 0;

            // CurrentRawGear must be a valid index into GearRatios; this is read even while
            // changing gear.
            var gearRatio = master.GearRatios[master.CurrentRawGear];

            // During a gear change neither throttle nor brake applies; nitro and the drop speed
            // still do.
            if (!master.IsChangingGear)
            {
                if (!master.IsBraking)
                {
                    // Example: input 1, gear ratio 2, mapped speed 5, deltaTime 0.02 adds 0.2 raw.
                    master.RawDrivingSpeed += control.driveInput *
                                                             gearRatio *
                                                             _speedUpgradeContrVal *
                                                              Time.deltaTime;
                }
                else
                {
                    // Abs makes braking always subtract, whatever the sign of the input.
                    master.RawDrivingSpeed -= Mathf.Abs(control.driveInput) *
                                                                _brakingUpgradeContrVal *
                                                                _brakingTweakVal *
                                                                Time.deltaTime;
                }
            }

            // The key or the on-screen button; nitroAvailable is cleared below, so holding either
            // fires only once.
            if (Input.GetKey(KeyCode.Space) || InputMaster.instance.nitroButton.buttonPressed)
            {
                if (RaceMaster.instance.nitroAvailable)
                {
                    RaceMaster.instance.nitroAvailable = false;
                    // This module never decrements nitroCdTimer and never turns nitroOn off.
                    RaceMaster.instance.nitroCdTimer = GameData.nitroCooldown;

                    if (RaceMaster.instance.camtween == null)
                    {
                        // SetAutoKill(false) keeps the tween alive after it completes, so later
                        // nitro uses can Complete and Restart it.
                        RaceMaster.instance.camtween = Camera.main.DOShakePosition(0.15f, 0.3f, 10, 90).SetAutoKill(false);
                    }
                    else
                    {
                        RaceMaster.instance.camtween.Complete();
                        RaceMaster.instance.camtween.Restart();
                    }
                    RaceMaster.instance.nitroOn = true;
                }
            }

            if (RaceMaster.instance.nitroOn)
            {
                // Restarts the shake whenever it ends, so the camera shakes for the whole nitro.
                if (!RaceMaster.instance.camtween.IsPlaying())
                {
                    RaceMaster.instance.camtween.Complete();
                    RaceMaster.instance.camtween.Restart(false);
                }
                // Example: at deltaTime 0.02 nitro adds 0.32 raw per frame, on top of throttle.
                master.RawDrivingSpeed += 16f * Time.deltaTime;
            }
        }

        /// <summary> This method is used to restrict the current
        /// driving speed to its boundaries. In this case,
        /// the value passed within the car data
        /// serves as the ceiling, raised while nitro is on. The floor is
        /// the minimal raw speed.
        /// </summary>
        private void restrictCurrentSpeed()
        {
            if (master.RawDrivingSpeed < _minRawSpeed)
            {
                master.RawDrivingSpeed = _minRawSpeed;
            }

            if (RaceMaster.instance.nitroOn)
            {
                // Ceiling factor is 1 + 0.05 times nitroTimer. Example: nitroTimer 10 gives 1.5,
                // so a 30 ceiling becomes 45.
                var boostStat = RaceMaster.instance.nitroTimer / GameData.nitroDuration;
                var boostVal = 1 + 0.5f * boostStat;

                if (master.RawDrivingSpeed > master.MaximalRawCarSpeed * boostVal)
                {
                    master.RawDrivingSpeed = master.MaximalRawCarSpeed * boostVal;
                }
            }
            else if (master.RawDrivingSpeed > master.MaximalRawCarSpeed)
            {
                // Without nitro, overspeed eases down instead of snapping. Example: raw 40, max
                // 30, deltaTime 0.02 gives 39. With deltaTime over 0.2 the step overshoots below
                // the ceiling.
                master.RawDrivingSpeed = master.RawDrivingSpeed - (master.RawDrivingSpeed - master.MaximalRawCarSpeed) * Time.deltaTime * 5f;
            }
        }

        /// <summary> This method handles the drop speed logic that will denote
        /// the natural movement. It only applies while the player is
        /// not accelerating.
        /// </summary>
        private void updateDropSpeed()
        {
            if (!master.IsGivingGas)
            {
                // Applies while braking or with zero input, never while throttle or auto-throttle
                // is active.
                master.RawDrivingSpeed -= Time.deltaTime * _dropSpeedIntensity;
            }
        }
        #endregion
    }
}
