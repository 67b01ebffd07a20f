/*
 * Abstract base for the player's car, driven by a Rigidbody that may only move sideways, with the
 * concrete subclass supplying setup, per-frame updates and a reference to itself. The initialize
 * helpers build five modules, set up physics, wheels, body, brake flares and audio sources. Each
 * frame the update helpers read input into `_controls`, hand that snapshot to every module, clamp
 * X to the tile edges and push the car backwards after an accident. Lights, sound and the
 * dashboard are then driven from shared flags and speeds. Static events from traffic cars, tiles
 * and skid marks feed the tile edge position and skid state, wired up through
 * `subscribe`/`unsubscribe`. `initializeModules` must run before `RealDrivingSpeed`, an upshift or
 * engine audio is used, because those read module references that are only set there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Source.Utilities;
using Assets.Source.DataControl.CarsData.Components;
using Assets.Source.DataControl.GameData;
using Assets.Source.InputControl.Base;
using Assets.Source.TileControl.Base;
using Assets.Source.Vehicles.Components;
using Assets.Source.Vehicles.TrafficCars;
using Assets.Source.Vehicles.Modules;
using DG.Tweening;
using Assets.Source.DataControl.AudioData;
using Assets.Source.Game.Race;
using Assets.Source.DataControl.SettingsData;
using UnityEngine;
using Assets.Source.DataControl.Components;

namespace Assets.Source.Vehicles.Base
{
    [RequireComponent(typeof(Rigidbody))]
    public abstract class BasePlayerCar : CustomMono, IMessaging
    {
        #region Events, Dependencies & Object references
        /// <summary>
        /// Raised by `sendPlayerReference` with `childClass`, so listeners receive the concrete
        /// subclass instance.
        /// </summary>
        public static event onPlayer onPlayerRef;

        public CarSpecifications carSpecs;
        public PermanentCarData carData;
        public CarWheels carWheels;
        public CarPhysics carPhysics;
        public CarBody carBody;
        public CarDashBoard carDashboard;
        public CarAudio carAudio;
        public CarLights carLights;

        //List of modules

        public List<IModule> modules = new List<IModule>();

        /// <summary>
        /// These five fields hold the same objects that `initializeModules` adds to `modules`; the
        /// gearbox and speed modules are also kept below under their concrete types.
        /// </summary>
        public IModule tiltModule;
        public IModule motionModule;
        public IModule speedModule;
        public IModule handlingModule;
        public IModule gearboxModule;

        //Separate declarations of modules

        private GearboxModule gearboxModuleDirect;
        private SpeedModule speedModuleDirect;
        #endregion

        //Main public properties

        public bool IsControllable
        {
            get { return _isControllable; }
            private set { _isControllable = value; }
        }

        public float RealDrivingSpeed
        {
            get { return speedModuleDirect.getRealDrivingSpeed(); }
        }

        public float RawDrivingSpeed
        {
            // Reads and writes the tile scroll speed held in the `GameDataContainer` singleton, so
            // setting this changes the value every other reader of that container sees.
            get { return GameDataContainer.instance.tilesMoveSpeed; }
            set { GameDataContainer.instance.tilesMoveSpeed = value; }
        }

        public float WheelTurnAngle
        {
            // Uses the live `InputMaster` steer input rather than the `_controls` snapshot, so it
            // keeps following input while the car is not controllable; e.g. an angle of 30 with
            // steer input -0.5 gives -15.
            get { return carWheels.wheelTurnAngle * InputMaster.instance.control.steerInput; }
        }

        public float SteerValue
        {
            get { return _steerValue; }
            set { _steerValue = value; }
        }

        public float HorizontalVelocityDelta
        {
            get { return _horizontalVelocityDelta; }
            private set { _horizontalVelocityDelta = value; }
        }

        public bool IsChangingGear
        {
            get { return _isChangingGear; }
            set { _isChangingGear = value; }
        }

        public bool IsGivingGas
        {
            get { return _isGivingGas; }
            set { _isGivingGas = value; }
        }

        public bool IsBraking
        {
            get { return _isBraking; }
            set { _isBraking = value; }
        }

        public bool IsSlipping
        {
            get { return _isSlipping; }
            private set
            {
                if (_isSlipping != value)
                {
                    _isSlipping = value;
                }
            }
        }

        public bool WasBumperHit
        {
            get { return _wasBumperHit; }
            set { _wasBumperHit = value; }
        }

        public float[] GearRatios
        {
            get { return _gearRatios; }
            set { _gearRatios = value; }
        }

        /// <summary>
        /// Only an increase starts the gearbox module's `changeGear` coroutine. For example 2→3
        /// starts it, while 3→2 or an equal value only stores the number, or does nothing at all.
        /// </summary>
        public byte CurrentRealGear
        {
            get { return _currentRealGear; }
            set
            {
                if (_currentRealGear != value)
                {
                    if (value > _currentRealGear)
                    {
                        StartCoroutine(gearboxModuleDirect.changeGear());
                    }
                    _currentRealGear = value;
                }
            }
        }

        /// <summary>
        /// Stored without side effects; engine audio uses it as an index into the gearbox module's
        /// `ChangeGearRealSpeedValues`.
        /// </summary>
        public byte CurrentRawGear
        {
            get { return _currentRawGear; }
            set
            {
                if (_currentRawGear != value)
                {
                    _currentRawGear = value;
                }
            }
        }

        //Local Fields
        private ushort _maximalRawCarSpeed;
        private ushort _currentBrakingVal;
        private ushort _currentHandlingVal;

        public float[] _gearRatios;

        private float _steerValue;

        /// <summary>
        /// These backing fields are public, so writing them directly skips the property setters,
        /// including the private ones on `IsControllable` and `IsSlipping`.
        /// </summary>
        public bool _isChangingGear, _isBraking, _isGivingGas, _wasBumperHit, _isControllable, _isSlipping;

        private byte _currentRealGear;
        private byte _currentRawGear;


        public ushort MaximalRawCarSpeed
        {
            get { return _maximalRawCarSpeed; }
            set { _maximalRawCarSpeed = value; }
        }

        public ushort CurrentBrakingVal
        {
            get { return _currentBrakingVal; }
            set { _currentBrakingVal = value; }
        }

        public ushort CurrentHandlingVal
        {
            get { return _currentHandlingVal; }
            set { _currentHandlingVal = value; }
        }

        /// <summary>
        /// `_lastPosX` keeps the previous X for `HorizontalVelocityDelta`; `_edgePosX` is the
        /// absolute edge distance used by the clamp.
        /// </summary>
        float _newPosX, _lastPosX, _edgePosX;

        /// <summary>
        /// Scratch vectors reused by the clamp and push-back code; `_edgePointPos` is written by
        /// `receiveEdgePoint`.
        /// </summary>
        Vector3 _corrPos = Vector3.zero, _moveBackDir = Vector3.zero, _edgePointPos;

        //Needed Encapsulation
        Controls _controls;
        /// <summary>
        /// `_moveBackOnHitSpeed` is set by `initializeHitAccident` and reset to zero by `revive`.
        /// </summary>
        float _moveBackOnHitSpeed, _horizontalVelocityDelta;
        float _audioPitch, _speedUpperLimit, _speedLowerLimit;
        /// <summary>
        /// `_isSlippingLeft`/`_isSlippingRight` come from the `SkidMarks` events and are combined
        /// into `IsSlipping` in `updateSkidSoundSource`.
        /// </summary>
        bool _isPlayingGearShiftSound, _isCrashSoundPlayed, _isHitSoundPlayed, _isSlippingLeft, _isSlippingRight;

        //Override
        protected abstract void initializeComponents();

        protected abstract void initializeVehicle();

        protected abstract void updateVehicle();

        /// <summary>
        /// Each subclass returns itself here; the value goes to every module and to `onPlayerRef`.
        /// </summary>
        protected abstract BasePlayerCar childClass { get; }

        //Initialize methods
        protected void initializeModules()
        {
            // Each module gets the subclass and `_controls` as it stands at this moment;
            // `updateModules` later passes the latest snapshot on every call.
            tiltModule = new TiltModule(childClass, _controls);
            motionModule = new MotionModule(childClass, _controls);
            speedModule = new SpeedModule(childClass, _controls);
            handlingModule = new HandlingModule(childClass, _controls);
            gearboxModule = new GearboxModule(childClass, _controls);

            // List order is also the update order each frame: tilt, motion, speed, handling,
            // gearbox.
            modules.Add(tiltModule);
            modules.Add(motionModule);
            modules.Add(speedModule);
            modules.Add(handlingModule);
            modules.Add(gearboxModule);

            // These casts match the types constructed just above, so the direct references point
            // at the same module objects as the list.
            gearboxModuleDirect = (GearboxModule) gearboxModule;
            speedModuleDirect = (SpeedModule) speedModule;

            // Every module's `initializeModule` runs only after all five have been constructed and
            // added.
            modules.ForEach(m => m.initializeModule());
        }

        protected void initializePlayerGameObject()
        {
            // `OvertakeTrigger` compares against this exact tag string.
            cGameObject.tag = "PlayerVehicleTag";
            cGameObject.layer = Constants.LAYER_PLAYER_NUM;
        }

        protected void initializePhysics()
        {
            IsControllable = true;
            cRigidBody.mass = carPhysics.vehicleMass;
            cRigidBody.useGravity = false;
            // With gravity off and every axis frozen except X position, the physics engine can
            // only move the car sideways.
            cRigidBody.constraints = RigidbodyConstraints.FreezeAll & ~RigidbodyConstraints.FreezePositionX;
            cRigidBody.mass = 0.1f;
        }

        protected void initializeWheels()
        {
            var axleCount = (byte) carWheels.axles.Count;
            // An empty axle list only logs an error; initialization carries on.
            if (axleCount == 0)
                Debug.LogError("Axles list is null");

            // Every axle is checked for both wheels; a missing wheel is logged, not thrown.
            carWheels.axles.ForEach(a =>
            {
                if (a.leftWheel == null || a.rightWheel == null)
                {
                    Debug.LogError("Some wheels in axles are null");
                }
            });
        }

        protected void inititlaizeBody()
        {
            if (carBody.vehicleBodyTransform == null)
                Debug.LogError("Vehicle Body Transform is null");

            if (carBody.vehicleMesh == null)
                Debug.LogError("Vehicle Mesh is null");

            // This still runs after either check above fails, since those checks only log.
            carBody.vehicleMesh.material.color = carBody.paintColor;
        }

        protected void initializeLights()
        {
            // `CarLights` is fetched from this GameObject and replaces whatever `carLights` held
            // before.
            if (!GetComponent<CarLights>())
                Debug.LogError("Car lights are null");
            carLights = GetComponent<CarLights>();

            // One brake flare is created per direct child of the stop-light object, parented to it
            // and placed 0.02 up and 0.02 back in that child's local space.
            for (int i = 0; i < carLights.carStopLights.transform.childCount; i++)
            {
                var go = Instantiate(RaceMaster.instance.brakeFlarePrefab);
                var parent = carLights.carStopLights.transform.GetChild(i);

                go.transform.SetParent(parent);
                go.transform.localPosition = new Vector3(0f, 0.02f, -0.02f);
            }
        }

        /// <summary>
        /// Each source takes its clip from `AudioDataContainer`. Respawn, nitro and engine sources
        /// play on awake; gear shift, crash, hit and skid do not, and skid also loops. The crash
        /// clip is picked once here via `getCrashSound`.
        /// </summary>
        protected void initializeAudio()
        {
            //RESPAWN
            carAudio.respawnSoundClip = AudioDataContainer.instance.respawnSound;
            carAudio.respawnSource.clip = carAudio.respawnSoundClip;
            carAudio.respawnSource.maxDistance = 20f;
            carAudio.respawnSource.playOnAwake = true;

            //NITRO
            carAudio.nitroSoundClip = AudioDataContainer.instance.nitroSound;
            carAudio.nitroSource.clip = carAudio.nitroSoundClip;
            carAudio.nitroSource.maxDistance = 20f;
            carAudio.nitroSource.playOnAwake = true;

            //ENGINE
            carAudio.engineSoundClip = AudioDataContainer.instance.engineSound;
            carAudio.engineSource.clip = carAudio.engineSoundClip;
            carAudio.engineSource.maxDistance = 20f;
            carAudio.engineSource.playOnAwake = true;

            //GEARSHIFT
            carAudio.gearShiftSoundClip = AudioDataContainer.instance.gearShiftSound;
            carAudio.gearBoxSource.clip = carAudio.gearShiftSoundClip;
            carAudio.gearBoxSource.maxDistance = 40f;
            carAudio.gearBoxSource.playOnAwake = false;

            //CRASH
            carAudio.crashSoundClip = AudioDataContainer.instance.getCrashSound();
            carAudio.crashSoundSource.clip = carAudio.crashSoundClip;
            carAudio.crashSoundSource.maxDistance = 40f;
            carAudio.crashSoundSource.playOnAwake = false;

            //HIT
            carAudio.hitSoundClip = AudioDataContainer.instance.hitSound;
            carAudio.hitSoundSource.clip = carAudio.hitSoundClip;
            carAudio.hitSoundSource.maxDistance = 40f;
            carAudio.hitSoundSource.playOnAwake = false;

            //SKID
            carAudio.skidSoundClip = AudioDataContainer.instance.skidSound;
            carAudio.skidSource.clip = carAudio.skidSoundClip;
            carAudio.skidSource.maxDistance = 30;
            carAudio.skidSource.playOnAwake = false;
            carAudio.skidSource.loop = true;
        }

        public void initializeSpecifications(CarSpecifications carSpecs, PermanentCarData carData)
        {
            this.carSpecs = carSpecs;
            this.carData = carData;
        }

        //Update methods
        protected void updateControls()
        {
            // While not controllable, `_controls` keeps the last snapshot taken before control was
            // lost.
            if (IsControllable)
            {
                _controls = InputMaster.instance.control;
            }
        }

        protected void updateModules()
        {
            // No module runs while the car is not controllable, for example during an accident
            // push-back.
            if (IsControllable)
            {
                var modulesCount = modules.Count;

                for (int j = 0; j < modulesCount; j++)
                {
                    modules[j].updateModule(_controls);
                }
            }
        }

        protected void updateMisc()
        {
            updateLights();
            updateHorizontalVelocityDelta();
        }

        protected void initializeCollisions()
        {

        }

        protected void updateCollisions()
        {
            restrictCarPosition();
        }

        void restrictCarPosition()
        {
            // The edge point's X is mirrored through zero with `Abs`. An edge at x = -4.5 gives
            // limits of ±4.5, so a car at 5 is snapped to 4.5 and flagged as a bumper hit, while a
            // car at 1 clears the flag.
            _edgePosX = Mathf.Abs(_edgePointPos.x);

            if (cTransform.position.x >= _edgePosX)
            {
                WasBumperHit = true;

                _corrPos.x = _edgePosX;
                _corrPos.y = cTransform.position.y;
                _corrPos.z = cTransform.position.z;
                cTransform.position = _corrPos;
            }
            else if (cTransform.position.x <= -_edgePosX)
            {
                WasBumperHit = true;

                _corrPos.x = -_edgePosX;
                _corrPos.y = cTransform.position.y;
                _corrPos.z = cTransform.position.z;
                cTransform.position = _corrPos;
            }
            else
            {
                WasBumperHit = false;
            }
        }

        protected void updateAccidentHandling()
        {
            // After `initializeHitAccident`, the car slides along world -Z at (speed + 3) units
            // per second and its rotation is reset every frame. For example, a speed of 7 gives 10
            // units/s, about 0.167 per frame at 60 fps.
            if (!IsControllable)
            {
                _moveBackDir.x = 0f;
                _moveBackDir.y = 0f;
                _moveBackDir.z = (-_moveBackOnHitSpeed - 3) * Time.deltaTime;

                cTransform.Translate(_moveBackDir, Space.World);
                cTransform.rotation = Quaternion.Euler(Vector3.zero);
            }
        }

        /// <summary>
        /// Sets `WasBumperHit`, then clears it 0.2 s later. `restrictCarPosition` also writes this
        /// flag each time it runs, so the two can overwrite each other.
        /// </summary>
        IEnumerator setBumperHit()
        {
            if (!WasBumperHit)
            {
                WasBumperHit = true;
            }
            yield return new WaitForSeconds(0.2f);
            if (WasBumperHit)
            {
                WasBumperHit = false;
            }
        }

        void receiveEdgePoint(object val)
        {
            // The payload must be a `Transform`; anything else throws `InvalidCastException` here.
            // Only its world position is kept.
            var edgeParent = (Transform) val;
            _edgePointPos = edgeParent.position;
        }

        /// <summary>
        /// `revive` undoes `initializeHitAccident`: push-back speed returns to zero, and controls
        /// and modules resume on the next update.
        /// </summary>
        public void revive()
        {
            _moveBackOnHitSpeed = 0f;
            IsControllable = true;
        }

        public void initializeHitAccident(float moveBackSpeed)
        {
            _moveBackOnHitSpeed = moveBackSpeed;
            IsControllable = false;
        }

        public void updateHorizontalVelocityDelta()
        {
            // The Rigidbody velocity is zeroed on every call so physics carries no momentum;
            // sideways movement is measured from position change instead.
            cTransform.GetComponent<Rigidbody>().velocity = Vector3.zero;

            _newPosX = cTransform.position.x;
            // The delta is per call, not per second; X going from 1.0 to 1.2 gives 0.2. The first
            // call measures from `_lastPosX`'s initial value of 0.
            HorizontalVelocityDelta = (_newPosX - _lastPosX);
            _lastPosX = cTransform.position.x;
        }

        void updateLights()
        {
            // Stop lights are toggled only when their active state differs from `IsBraking`.
            if (IsBraking)
            {
                if (!carLights.carStopLights.activeSelf)
                {
                    carLights.carStopLights.SetActive(true);
                }
            }
            else
            {
                if (carLights.carStopLights.activeSelf)
                {
                    carLights.carStopLights.SetActive(false);
                }
            }
        }

        protected void updateCarAudio()
        {
            updateEngineSpoundSource();

            updateGearBoxSoundSource();

            updateSkidSoundSource();

            updateBumperCrashSound();
        }

        void updateEngineSpoundSource()
        {
            if ((carAudio.engineSource) != null)
            {
                if ((IsControllable))
                {
                    // Engine and nitro volume is twice the settings effects volume; nitro playback
                    // follows `RaceMaster`'s `nitroOn`.
                    carAudio.engineSource.volume = (SettingsDataContainer.instance.soundEffectsVolume*2);
                    carAudio.nitroSource.volume = (SettingsDataContainer.instance.soundEffectsVolume*2);
                    if (RaceMaster.instance.nitroOn)
                    {
                        if (!carAudio.nitroSource.isPlaying)
                            carAudio.nitroSource.Play();
                    }
                    else
                    {
                        if (carAudio.nitroSource.isPlaying)
                        {
                            carAudio.nitroSource.Stop();
                        }
                    }
                    // Only raw gears 1 through `GearRatios.Length - 1` set the pitch. In gear 0
                    // the engine source is neither started nor retuned here.
                    if (CurrentRawGear > 0 && CurrentRawGear <= (GearRatios.Length - 1))
                    {

                        if (!carAudio.engineSource.isPlaying)
                            carAudio.engineSource.Play();

                        _speedLowerLimit = gearboxModuleDirect.ChangeGearRealSpeedValues[(CurrentRawGear - 1)];
                        _speedUpperLimit = gearboxModuleDirect.ChangeGearRealSpeedValues[CurrentRawGear];


                        // The full speed is divided by the width of the current gear's speed band,
                        // not by its offset from the lower limit. For example, limits of 40 and 80
                        // at speed 60 give 60/40·0.4 + 0.1 = 0.7.
                        _audioPitch = RealDrivingSpeed/(_speedUpperLimit - _speedLowerLimit)*0.4f + 0.1f;

                        carAudio.engineSource.pitch = _audioPitch;

                    }
                }
                else
                {
                    // Once control is lost, both engine and nitro are stopped whatever the gear or
                    // nitro state.
                    if (carAudio.engineSource.isPlaying)
                    {
                        carAudio.engineSource.Stop();
                    }

                    if (carAudio.nitroSource.isPlaying)
                    {
                        carAudio.nitroSource.Stop();
                    }
                }
            }
        }

        void updateGearBoxSoundSource()
        {
            if ((carAudio.gearBoxSource) != null)
            {
                carAudio.gearBoxSource.volume = (SettingsDataContainer.instance.soundEffectsVolume * 2);
                if (IsChangingGear)
                {
                    // The latch makes the shift sound play once per `IsChangingGear` period rather
                    // than every frame; it re-arms when the flag goes false.
                    if (!_isPlayingGearShiftSound)
                    {
                        _isPlayingGearShiftSound = true;
                        carAudio.gearBoxSource.Play();
                    }
                }
                else
                {
                    _isPlayingGearShiftSound = false;
                }
            }
        }

        void playCrashSound()
        {

        }

        void updateBumperCrashSound()
        {

        }

        void playHitSound()
        {

        }

        void updateSkidSoundSource()
        {
            // Slipping on either side counts as slipping.
            IsSlipping = (_isSlippingLeft || _isSlippingRight);
            if ((carAudio.skidSource) != null)
            {
                carAudio.skidSource.volume = (SettingsDataContainer.instance.soundEffectsVolume * 2);
                // The skid loop plays while slipping and the race is not flagged dead; otherwise
                // `Stop` is called on every update.
                if ((IsSlipping) && (!RaceMaster.instance.isDead))
                {
                    if (!carAudio.skidSource.isPlaying)
                        carAudio.skidSource.Play();
                }
                else
                {
                    carAudio.skidSource.Stop();
                }
            }
        }

        void receiveSkidLeft(bool isOn)
        {
            // Both the begin and end events call this handler, so their bool payload alone decides
            // the state.
            _isSlippingLeft = isOn;
        }

        void receiveSkidRight(bool isOn)
        {
            _isSlippingRight = isOn;
        }

        protected void updateDashboard()
        {
            setCurrentSpeed();
        }

        private void setCurrentSpeed()
        {
            // The cast truncates toward zero, so 57.9 is shown as 57.
            carDashboard.actualRealSpeed = (ushort) (RealDrivingSpeed);
        }


        //Utilities
        protected void sendPlayerReference()
        {
            // With no subscribers the reference is simply not delivered, and only a warning is
            // logged.
            if (onPlayerRef != null)
            {
                onPlayerRef(childClass);
            }
            else
            {
                Debug.LogWarning("No listeners found for event 'onPlayerRef'");
            }
        }

        //IMessaging implementation
        public void subscribe()
        {
            // These static events keep a reference to this car until `unsubscribe` removes the
            // same handlers; the begin and end skid events each share one handler per side.
            TrafficCar.onHit += playHitSound;
            
            TrafficCar.onAccident += playCrashSound;
            
            BaseTile.onTileEdgeRef += receiveEdgePoint;
            
            SkidMarks.onSlipLeftBegin += receiveSkidLeft;
            SkidMarks.onSlipLeftEnd += receiveSkidLeft;

            SkidMarks.onSlipRightBegin += receiveSkidRight;
            SkidMarks.onSlipRightEnd += receiveSkidRight;
        }

        public void unsubscribe()
        {
            TrafficCar.onHit -= playHitSound;
            
            TrafficCar.onAccident -= playCrashSound;
            
            BaseTile.onTileEdgeRef -= receiveEdgePoint;
            
            SkidMarks.onSlipLeftBegin -= receiveSkidLeft;
            SkidMarks.onSlipLeftEnd -= receiveSkidLeft;

            SkidMarks.onSlipRightBegin -= receiveSkidRight;
            SkidMarks.onSlipRightEnd -= receiveSkidRight;
        }
    }
}
