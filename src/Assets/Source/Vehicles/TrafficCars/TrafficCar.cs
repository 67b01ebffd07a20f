/*
 * Drives one AI traffic car on a four-lane road whose tiles scroll toward the camera, and settles
 * what happens when it meets the player. Each frame while the race is on, Update may pick a new
 * lane and slide the car sideways, moves it along z against the tile scroll, brakes or accelerates
 * from obstacle flags, and raycasts for neighbours every second frame. Unity collision callbacks
 * send player contacts into the hit logic, which slows the player, takes hitpoints, launches the
 * car on a nitro bash, or kills the player and opens the accident-preventer popup. Start must run
 * initializeReferences before initializeTrafficCar, and setSpawnReference should set the driving
 * direction before ResetTrafficCar runs.
 */
using Assets.Source.DataControl.Components;
using Assets.Source.DataControl.GameData;
using Assets.Source.DataControl.SettingsData;
using Assets.Source.Game.Components;
using Assets.Source.Game.Components.Base;
using Assets.Source.Game.Race;
using Assets.Source.Utilities;
using Assets.Source.Vehicles.Base;
using Assets.Source.Vehicles.Components;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TrafficRacerUtility;
using UnityEngine;

namespace Assets.Source.Vehicles.TrafficCars
{
    [RequireComponent(typeof(Rigidbody))]
    [RequireComponent(typeof(BoxCollider))]
    public class TrafficCar : CustomMono
    {

        /// <summary>
        /// Static, so every traffic car shares one listener list; sendAccident invokes it with no
        /// arguments and logs a warning when nobody subscribed.
        /// </summary>
        public static event onTrafficCar onAccident;
        public static event onTrafficCar onHit;

        [Header("Mesh components")]
        public GameObject meshesRootObject;

        [Header("Parameters")]
        public bool isDrivingSpeedRandom;

        [Header("Wheels")]
        public List<WheelObject> wheels = new List<WheelObject>();
        /// <summary>
        /// Random interval, between GameData.changeLaneSecMin and changeLaneSecMax, that
        /// changeLaneTimer must pass before a lane change is rolled; it is rerolled after each
        /// roll.
        /// </summary>
        private float determinedChangeLaneTime;
        private float changeLaneTimer;
        /// <summary>
        /// Counts down only inside handlePlayerRepel, so repeated contact frames slow the player at
        /// most once per 0.05 s after the first repel.
        /// </summary>
        private float repelTimer;
        /// <summary>
        /// While positive, handlePlayerRepel may act; handlePlayerCollision sets it to 0.3 s on a
        /// non-fatal hit, and every repel refreshes it.
        /// </summary>
        private float unhurtTimer;
        public bool useSameSpeedForBackDrive;
        /// <summary>
        /// Counts down while the car is off its desired lane; sideways movement starts only once it
        /// reaches zero, so the turn signal shows for changeLaneStartDelay first.
        /// </summary>
        private float changeLaneStartDelayTimer;

        [Header("Systems")]
        public GameObject overtakeModule;
        public GameObject carBrakeLights;
        public GameObject carLeftTurnLight;
        public GameObject carRightTurnLight;
        private BasePlayerCar playerCarReference;

        /// <summary>
        /// Both IDs index lanex, so the spawning code must set them to 0 to 3 before the race is
        /// on; the car is settled while they are equal.
        /// </summary>
        public int currentLaneID = -1;
        public int desiredLaneID = -1;
        /// <summary>
        /// World x of lanes 0 to 3; on two-way roads backward cars use lanes 0 and 1 and forward
        /// cars use 2 and 3.
        /// </summary>
        private float[] lanex = { -5f, -1.75f, 1.75f, 5f };

        /// <summary>
        /// Units of raw speed lost or gained per second in updateCurrentRawDrivingSpeed.
        /// </summary>
        public float brakingIntensity = 30f;
        public float accelIntensity = 5f;

        /// <summary>
        /// Obstacle flags are written by detectObstacles and read by the speed update and by the
        /// lane-change step, so they can be up to one detection frame old.
        /// </summary>
        private bool _isBraking = false;
        private bool _isObstacleInFront = false;
        private bool _isObstacleBehind = false;
        private bool _isObstacleLeft = false;
        private bool _isObstacleRight = false;
        private float _currentRawDrivingSpeed = 0;
        /// <summary>
        /// Net z speed of the car in world space after the tile scroll is applied; KillPlayer also
        /// passes it to the player's hit accident.
        /// </summary>
        private float _movingPosValue = 0;
        private float _tileMoveSpeed = 0;
        /// <summary>
        /// Base speed from ResetTrafficCar before the player-speed share is added; acceleration
        /// stops once the speed passes it.
        /// </summary>
        private float _initialRawDrivingSpeed = 0;
        public bool _isDrivingBack = false;

        /// <summary>
        /// Copied from GameData when the object is built, so later changes to
        /// GameData.changeLaneStartDelay do not reach existing cars.
        /// </summary>
        private float changeLaneStartDelay = GameData.changeLaneStartDelay;

        [ShowOnly]
        public bool isCarAlive = true;

        /// <summary>
        /// Yaw of 180 degrees that ResetTrafficCar applies to backward cars; set in
        /// initializeTrafficCar.
        /// </summary>
        private Vector3 _backDriveRotationDir = Vector2.zero;
        private Vector3 _translationDirection = Vector3.zero;
        /// <summary>
        /// The directions are taken from cTransform in initializeTrafficCar, before ResetTrafficCar
        /// sets the rotation, and are not refreshed, so detectObstacles flips them with -1 for
        /// backward cars instead of reading the current facing.
        /// </summary>
        private Vector3 _rayOrigin = Vector3.zero, _rayFrontDirection = Vector3.zero, _rayBackDirection = Vector3.zero, _rayLeftDirection = Vector3.zero, _rayRightDirection = Vector3.zero;
        /// <summary>
        /// With a maximum of 2, limitiedUpdate runs detectObstacles on every second frame.
        /// </summary>
        private ushort _counterMax = 2;
        private Ray _ray;
        private ushort _counter = 2;
        /// <summary>
        /// Reused by isSurroundingClearCheck to hold the latest overlap result.
        /// </summary>
        private Collider[] inRange;

        /// <summary>
        /// The setter is private; updateCurrentRawDrivingSpeed changes the backing field directly
        /// through a ref parameter.
        /// </summary>
        public float CurrentRawDrivingSpeed
        {
            get
            {
                return _currentRawDrivingSpeed;
            }

            private set
            {
                _currentRawDrivingSpeed = value;
            }
        }

        public void Awake()
        {
            // Base setup runs in Awake so it comes before Start uses cTransform, cRigidBody and
            // cBoxCollider.
            initializeCustomMono();
        }

        public void Start()
        {
            // Order matters: flares are spawned under the light objects before setSystems and the
            // turn-light resets in initializeTrafficCar change their active state.
            initializeReferences();
            initializeTrafficCar();
            determinedChangeLaneTime = UnityEngine.Random.Range(GameData.changeLaneSecMin, GameData.changeLaneSecMax);
        }

        // Update is called once per frame
        public void Update()
        {
            if (RaceMaster.instance.IsGameOn)
            {
                // Counts down every frame, so the repel window closes about 0.3 s after the last
                // hit or repel.
                unhurtTimer -= Time.deltaTime;
                // The lane timer only advances while the car is settled, so a lane change in
                // progress never stacks another roll.
                if (desiredLaneID == currentLaneID)
                {
                    changeLaneTimer += Time.deltaTime;
                }

                if (changeLaneTimer > determinedChangeLaneTime)
                {
                    changeLaneTimer = 0f;
                    determinedChangeLaneTime = UnityEngine.Random.Range(GameData.changeLaneSecMin, GameData.changeLaneSecMax);
                    // A roll in 0 to 1 against GameData.changeLaneChance; for example a chance of
                    // 0.3 changes lane on about 30 percent of the expired intervals.
                    float laneChangeRoll = UnityEngine.Random.Range(0f, 1f);
                    if (desiredLaneID == currentLaneID && GameData.changeLaneChance > laneChangeRoll)
                    {
                        // On two-way roads a car flips between the two lanes on its own side; on
                        // one-way roads any of the four lanes may be picked, including the current
                        // one, which causes no move.
                        if (GameDataContainer.instance.GameType == GameDataContainer.GAME_TYPE.TWO_WAYS)
                        {
                            if (_isDrivingBack)
                            {
                                if (currentLaneID == 0)
                                {
                                    desiredLaneID = 1;
                                }
                                else
                                {
                                    desiredLaneID = 0;
                                }
                            }
                            else
                            {
                                if (currentLaneID == 2)
                                {
                                    desiredLaneID = 3;
                                }
                                else
                                {
                                    desiredLaneID = 2;
                                }
                            }
                        }
                        else
                        {
                            // The integer Random.Range excludes its upper bound, so this yields 0
                            // to 3.
                            desiredLaneID = UnityEngine.Random.Range(0, 4);
                        }

                    }
                }

                // Moving from lane 2 (x 1.75) to lane 3 (x 5) takes the right branch, adds
                // changelanespeed times deltaTime to x each frame, and snaps to 5 with
                // currentLaneID 3 once x passes it.
                if (currentLaneID != desiredLaneID)
                {
                    changeLaneStartDelayTimer -= Time.deltaTime;
                    if (lanex[currentLaneID] > lanex[desiredLaneID])
                    {
                        // turn lights activation
                        if (Mathf.PingPong(Time.realtimeSinceStartup, 0.3f) <= 0.15f && !_isDrivingBack)
                        {
                            carLeftTurnLight.SetActive(true);
                            carRightTurnLight.SetActive(false);
                        }
                        else
                        {
                            carLeftTurnLight.SetActive(false);
                            carRightTurnLight.SetActive(false);
                        }

                        // A car on the left blocks the move but the delay timer keeps running, so
                        // the car resumes as soon as the side is clear.
                        if (!_isObstacleLeft && changeLaneStartDelayTimer <= 0f)
                        {
                            transform.position = new Vector3(transform.position.x - GameData.changelanespeed * Time.deltaTime, transform.position.y, transform.position.z);
                            // Overshoot is clamped to the exact lane x before the lane is marked
                            // reached.
                            if (transform.position.x < lanex[desiredLaneID])
                            {
                                transform.position = new Vector3(lanex[desiredLaneID], transform.position.y, transform.position.z);
                                currentLaneID = desiredLaneID;
                            }
                        }


                    }
                    else
                    {
                        // turn lights activation
                        if (Mathf.PingPong(Time.realtimeSinceStartup, 0.3f) <= 0.15f && !_isDrivingBack)
                        {
                            carLeftTurnLight.SetActive(false);
                            carRightTurnLight.SetActive(true);
                        }
                        else
                        {
                            carLeftTurnLight.SetActive(false);
                            carRightTurnLight.SetActive(false);
                        }


                        if (!_isObstacleRight && changeLaneStartDelayTimer <= 0f)
                        {
                            transform.position = new Vector3(transform.position.x + GameData.changelanespeed * Time.deltaTime, transform.position.y, transform.position.z);
                            if (transform.position.x > lanex[desiredLaneID])
                            {
                                transform.position = new Vector3(lanex[desiredLaneID], transform.position.y, transform.position.z);
                                currentLaneID = desiredLaneID;
                            }
                        }
                    }
                }
                else
                {
                    // Settled: reset the start delay so the next lane change waits again, and
                    // switch the signals off.
                    changeLaneStartDelayTimer = changeLaneStartDelay;
                    carLeftTurnLight.SetActive(false);
                    carRightTurnLight.SetActive(false);
                }

                // Wheels and straight motion use the speed from the previous frame; the new speed
                // computed afterwards applies from the next frame.
                spinWheels();
                updateStraightMotion();
                updateCurrentRawDrivingSpeed(ref _currentRawDrivingSpeed);
                updateCarLights();
                updateSideValues();
                limitiedUpdate();
            }
        }

        public void OnCollisionStay(Collision collision)
        {
            handlePlayerRepel(collision.collider);
        }

        public void OnCollisionEnter(Collision collision)
        {
            handlePlayerCollision(collision.collider);
        }

        public void OnDrawGizmos()
        {
        }
        #region Utils
        public void setSpawnReference(Transform spawnPoint)
        {
            // Requires the spawn point to carry a BaseSpawnPoint whose childObject gives the
            // direction; BACK marks this car as oncoming.
            _isDrivingBack = spawnPoint.GetComponent<BaseSpawnPoint>().childObject.direction == BaseSpawnPoint.DIRECTION.BACK;
        }

        /// <summary>
        /// Logs missing light objects but still goes on and reads them below.
        /// </summary>
        private void initializeReferences()
        {
            if (carBrakeLights == null)
                Debug.LogError("Car lights array is null");

            if (carLeftTurnLight == null || carRightTurnLight == null)
            {
                Debug.LogError("Car turn lights are null");
            }

            // One brake flare goes under each child of carBrakeLights, at that child's local
            // origin.
            for (int i = 0; i < carBrakeLights.transform.childCount; i++)
            {
                GameObject carLight = Instantiate(RaceMaster.instance.brakeFlarePrefab);
                Transform carLightPart = carBrakeLights.transform.GetChild(i);
                carLight.transform.SetParent(carLightPart.transform);
                carLight.transform.localPosition = Vector3.zero;
            }


            // A signal flare is placed under each turn light, 0.1 units back along local z.
            GameObject signalFlare = Instantiate(RaceMaster.instance.signalFlarePrefab);
            signalFlare.transform.SetParent(carLeftTurnLight.transform);
            signalFlare.transform.localPosition = new Vector3(0f, 0f, -0.1f);

            signalFlare = Instantiate(RaceMaster.instance.signalFlarePrefab);
            signalFlare.transform.SetParent(carRightTurnLight.transform);
            signalFlare.transform.localPosition = new Vector3(0f, 0f, -0.1f);

        }

        #endregion
        #region Logic
        /// <summary>
        /// Sets the speed and facing for a fresh run without spawning flares again, and needs
        /// playerCarReference, which initializeTrafficCar sets before the first call.
        /// </summary>
        public void ResetTrafficCar()
        {
            // Dividing the real-speed setting by rawToRealSpeedMultiplier gives raw units, the
            // inverse of the conversion used for collision speed differences.
            CurrentRawDrivingSpeed = GameData.enemyDrivingSpeed / GameData.rawToRealSpeedMultiplier;
            if (isDrivingSpeedRandom)
            {
                CurrentRawDrivingSpeed *= UnityEngine.Random.Range(GameData.enemyDrivingSpeedRandLow, GameData.enemyDrivingSpeedRandHigh);
            }

            // Recorded before the player-speed share is added, so a forward car starts above this
            // value and does not accelerate again until braking takes it to or below it.
            _initialRawDrivingSpeed = CurrentRawDrivingSpeed;

            if (!_isDrivingBack)
            {
                cTransform.rotation = Quaternion.Euler(Vector3.zero);
                // A forward car gets enemySpeedStealPercent of the player's raw speed on top of
                // its own; backward cars only turn around.
                CurrentRawDrivingSpeed += GameData.enemySpeedStealPercent * playerCarReference.RawDrivingSpeed;
            }
            else
                cTransform.rotation = Quaternion.Euler(_backDriveRotationDir);

            GetComponent<Knockback>().Reset();
            // Reset so a reused car that was mid lane change waits the full delay again.
            changeLaneStartDelayTimer = changeLaneStartDelay;
        }

        #endregion

        #region Initialization/Shutdown
        /// <summary>
        /// Turns all systems on, then switches the turn signals off again so only the brake lights
        /// and overtake module stay active.
        /// </summary>
        private void initializeTrafficCar()
        {
            setSystems(true);

            playerCarReference = RaceMaster.instance.playerCarReference;
            carLeftTurnLight.SetActive(false);
            carRightTurnLight.SetActive(false);

            _rayOrigin = cTransform.position;
            _rayFrontDirection = cTransform.forward;
            _rayBackDirection = -_rayFrontDirection;
            _rayLeftDirection = -cTransform.right;
            _rayRightDirection = cTransform.right;

            _backDriveRotationDir = new Vector3(0, 180f, 0);
            // The body is non-trigger and fully frozen, so the car moves only by direct transform
            // changes while still raising collision callbacks.
            cBoxCollider.isTrigger = false;
            cRigidBody.useGravity = false;
            cRigidBody.constraints = RigidbodyConstraints.FreezeAll;
            _counter = _counterMax;

            // Adds Knockback when missing, because ResetTrafficCar and nitroBash read it through
            // GetComponent.
            if (GetComponent<Knockback>() == null)
            {
                gameObject.AddComponent<Knockback>();
            }
            ResetTrafficCar();
        }
        #endregion

        #region Updates

        /// <summary>
        /// The world scrolls by tilesMoveSpeed, so a forward car moves back by the difference; with
        /// tiles at 20 and raw speed 15 it moves -5 units per second on z.
        /// </summary>
        private void updateStraightMotion()
        {
            if (!_isDrivingBack)
            {
                _tileMoveSpeed = GameDataContainer.instance.tilesMoveSpeed;
                _movingPosValue = _tileMoveSpeed - CurrentRawDrivingSpeed;
                _translationDirection.x = 0;
                _translationDirection.y = 0;
                _translationDirection.z = (-_movingPosValue) * Time.deltaTime;
                cTransform.Translate(_translationDirection, Space.World);
            }
            else
            {
                _tileMoveSpeed = GameDataContainer.instance.tilesMoveSpeed;
                // An oncoming car adds its speed, in full or at half; with tiles at 20 and raw 15
                // the half case moves it -27.5 units per second.
                _movingPosValue = useSameSpeedForBackDrive ? _tileMoveSpeed + CurrentRawDrivingSpeed : _tileMoveSpeed + CurrentRawDrivingSpeed / 2f;
                _translationDirection.x = 0;
                _translationDirection.y = 0;
                _translationDirection.z = (-_movingPosValue) * Time.deltaTime;
                cTransform.Translate(_translationDirection, Space.World);
            }
        }


        /// <summary>
        /// Detection is skipped for cars that are no longer alive, so their obstacle flags keep
        /// their last values.
        /// </summary>
        private void limitiedUpdate()
        {
            if (isCarAlive)
            {
                _counter--;
                if (_counter <= 0)
                {
                    detectObstacles();
                    _counter = _counterMax;
                }
            }
        }

        private void spinWheels()
        {
            wheels.ForEach(wo =>
            {
                wo.spinWheel(_currentRawDrivingSpeed);
            });
        }

        /// <summary>
        /// Order decides ties: a front obstacle starts braking, but a car behind at or under
        /// initial speed cancels it, so a car boxed in on both sides keeps accelerating back to its
        /// initial speed.
        /// </summary>
        private void updateCurrentRawDrivingSpeed(ref float value)
        {
            if (_isObstacleInFront || !isCarAlive)
                _isBraking = true;

            if (_isObstacleBehind && value <= _initialRawDrivingSpeed)
                _isBraking = false;

            if (!_isObstacleInFront && !_isObstacleBehind && isCarAlive)
                _isBraking = false;

            // Braking runs while speed is above zero, so the last step can leave it slightly below
            // zero.
            if (_isBraking && value > 0)
                value -= (Time.deltaTime * brakingIntensity);

            // Acceleration runs while at or below the initial speed, so it can end one step above
            // it.
            if (!_isBraking && value <= _initialRawDrivingSpeed)
                value += (Time.deltaTime * accelIntensity);
        }

        /// <summary>
        /// Lights are only toggled on change, and left alone once the car is no longer alive.
        /// </summary>
        private void updateCarLights()
        {
            if (isCarAlive)
            {
                if (_isBraking)
                {
                    if (!carBrakeLights.activeSelf)
                        carBrakeLights.SetActive(true);
                }
                else
                {
                    if (carBrakeLights.activeSelf)
                        carBrakeLights.SetActive(false);
                }
            }
        }

        private void updateSideValues()
        {

        }

        /// <summary>
        /// Casts two sideways rays, one at each end of the car (plus and minus carLength on z); a
        /// hit on either reports the left side as blocked.
        /// </summary>
        private bool LeftRays()
        {
            RaycastHit hit;
            bool result = false;

            // Unity normalizes the ray direction, so the reach is set by the Raycast distance
            // argument, not by the scaled vector.
            _ray = new Ray(_rayOrigin + new Vector3(0f, 0f, GameData.carLength), _rayLeftDirection * GameData.leftRightRaysDistance);
            if (Physics.Raycast(_ray, out hit, GameData.leftRightRaysDistance, Constants.COLLISION_LAYER_MASK))
            {
                result = true;
                Debug.DrawRay(_ray.origin, _ray.direction * GameData.leftRightRaysDistance, Color.red);
            }
            else
                Debug.DrawRay(_ray.origin, _ray.direction * GameData.leftRightRaysDistance, Color.green);
            

            _ray = new Ray(_rayOrigin + new Vector3(0f, 0f, -GameData.carLength), _rayLeftDirection * GameData.leftRightRaysDistance);
            if (Physics.Raycast(_ray, out hit, GameData.leftRightRaysDistance, Constants.COLLISION_LAYER_MASK))
            {
                result = true;
                Debug.DrawRay(_ray.origin, _ray.direction * GameData.leftRightRaysDistance, Color.red);
            }
            else
                Debug.DrawRay(_ray.origin, _ray.direction * GameData.leftRightRaysDistance, Color.green);

            return result;
        }

        /// <summary>
        /// Mirrors LeftRays with the right direction.
        /// </summary>
        private bool RightRays()
        {
            RaycastHit hit;
            bool result = false;

            _ray = new Ray(_rayOrigin + new Vector3(0f, 0f, GameData.carLength), _rayRightDirection * GameData.leftRightRaysDistance);
            if (Physics.Raycast(_ray, out hit, GameData.leftRightRaysDistance, Constants.COLLISION_LAYER_MASK))
            {
                result = true;
                Debug.DrawRay(_ray.origin, _ray.direction * GameData.leftRightRaysDistance, Color.red);
            }
            else
                Debug.DrawRay(_ray.origin, _ray.direction * GameData.leftRightRaysDistance, Color.green);


            _ray = new Ray(_rayOrigin + new Vector3(0f, 0f, -GameData.carLength), _rayRightDirection * GameData.leftRightRaysDistance);
            if (Physics.Raycast(_ray, out hit, GameData.leftRightRaysDistance, Constants.COLLISION_LAYER_MASK))
            {
                result = true;
                Debug.DrawRay(_ray.origin, _ray.direction * GameData.leftRightRaysDistance, Color.red);
            }
            else
                Debug.DrawRay(_ray.origin, _ray.direction * GameData.leftRightRaysDistance, Color.green);

            return result;
        }

        private void detectObstacles()
        {
            // Rays start 1 unit above the car's pivot.
            _rayOrigin = new Vector3(cTransform.position.x, cTransform.position.y + 1f, cTransform.position.z);
            RaycastHit hit;

            bool leftRays = LeftRays();
            if (leftRays)
                _isObstacleLeft = true;
            else
                _isObstacleLeft = false;


            bool rightRays = RightRays();
            if (rightRays)
                _isObstacleRight = true;
            else
                _isObstacleRight = false;



            // Front and back each use two rays offset by plus and minus carThickness on x; either
            // ray hitting sets the flag.
            if (!_isDrivingBack)
            {
                bool frontStatus = false;
                _ray = new Ray(_rayOrigin + new Vector3(GameData.carThickness, 0f, 0f), _rayFrontDirection * GameData.frontBackRaysDistance);
                if (Physics.Raycast(_ray, out hit, GameData.frontBackRaysDistance, Constants.COLLISION_LAYER_MASK))
                {
                    frontStatus = true;
                    Debug.DrawRay(_ray.origin, _ray.direction * GameData.frontBackRaysDistance, Color.red);
                }
                else
                {
                    Debug.DrawRay(_ray.origin, _rayFrontDirection * GameData.frontBackRaysDistance, Color.green);
                }

                _ray = new Ray(_rayOrigin + new Vector3(-GameData.carThickness, 0f, 0f), _rayFrontDirection * GameData.frontBackRaysDistance);
                if (Physics.Raycast(_ray, out hit, GameData.frontBackRaysDistance, Constants.COLLISION_LAYER_MASK))
                {
                    frontStatus = true;
                    Debug.DrawRay(_ray.origin, _ray.direction * GameData.frontBackRaysDistance, Color.red);
                }
                else
                {
                    Debug.DrawRay(_ray.origin, _rayFrontDirection * GameData.frontBackRaysDistance, Color.green);
                }

                if (frontStatus)
                {
                    _isObstacleInFront = true;
                }
                else
                {
                    _isObstacleInFront = false;
                }

                bool backStatus = false;
                //Back rays

                _ray = new Ray(_rayOrigin + new Vector3(GameData.carThickness, 0f, 0f), _rayBackDirection * GameData.frontBackRaysDistance);
                if (Physics.Raycast(_ray, out hit, GameData.frontBackRaysDistance, Constants.COLLISION_LAYER_MASK))
                {
                    backStatus = true;
                    Debug.DrawRay(_ray.origin, _ray.direction * GameData.frontBackRaysDistance, Color.red);
                }
                else
                {
                    Debug.DrawRay(_ray.origin, _rayBackDirection * GameData.frontBackRaysDistance, Color.yellow);
                }

                _ray = new Ray(_rayOrigin + new Vector3(-GameData.carThickness, 0f, 0f), _rayBackDirection * GameData.frontBackRaysDistance);
                if (Physics.Raycast(_ray, out hit, GameData.frontBackRaysDistance, Constants.COLLISION_LAYER_MASK))
                {
                    backStatus = true;
                    Debug.DrawRay(_ray.origin, _ray.direction * GameData.frontBackRaysDistance, Color.red);
                }
                else
                {
                    Debug.DrawRay(_ray.origin, _rayBackDirection * GameData.frontBackRaysDistance, Color.yellow);
                }

                if (backStatus)
                {
                    _isObstacleBehind = true;
                }
                else
                {
                    _isObstacleBehind = false;
                }
            }
            else
            {
                bool frontStatus = false;
                // The stored directions were taken at initialization, so they are flipped here for
                // an oncoming car.
                _ray = new Ray(_rayOrigin + new Vector3(GameData.carThickness, 0f, 0f), _rayFrontDirection * GameData.frontBackRaysDistance * -1);
                if (Physics.Raycast(_ray, out hit, GameData.frontBackRaysDistance, Constants.COLLISION_LAYER_MASK))
                {
                    frontStatus = true;
                    Debug.DrawRay(_ray.origin, _ray.direction * GameData.frontBackRaysDistance, Color.red);
                }
                else
                {
                    Debug.DrawRay(_ray.origin, _rayFrontDirection * GameData.frontBackRaysDistance * -1f, Color.green);
                }

                _ray = new Ray(_rayOrigin + new Vector3(-GameData.carThickness, 0f, 0f), _rayFrontDirection * GameData.frontBackRaysDistance * -1);
                if (Physics.Raycast(_ray, out hit, GameData.frontBackRaysDistance, Constants.COLLISION_LAYER_MASK))
                {
                    frontStatus = true;
                    Debug.DrawRay(_ray.origin, _ray.direction * GameData.frontBackRaysDistance, Color.red);
                }
                else
                {
                    Debug.DrawRay(_ray.origin, _rayFrontDirection * GameData.frontBackRaysDistance * -1f, Color.green);
                }

                if (frontStatus)
                {
                    _isObstacleInFront = true;
                }
                else
                {
                    _isObstacleInFront = false;
                }

                bool backStatus = false;
                //Back rays

                _ray = new Ray(_rayOrigin + new Vector3(GameData.carThickness, 0f, 0f), _rayBackDirection * GameData.frontBackRaysDistance * -1);
                if (Physics.Raycast(_ray, out hit, GameData.frontBackRaysDistance, Constants.COLLISION_LAYER_MASK))
                {
                    backStatus = true;
                    Debug.DrawRay(_ray.origin, _ray.direction * GameData.frontBackRaysDistance, Color.red);
                }
                else
                {
                    Debug.DrawRay(_ray.origin, _rayBackDirection * GameData.frontBackRaysDistance * -1f, Color.yellow);
                }

                _ray = new Ray(_rayOrigin + new Vector3(-GameData.carThickness, 0f, 0f), _rayBackDirection * GameData.frontBackRaysDistance * -1);
                if (Physics.Raycast(_ray, out hit, GameData.frontBackRaysDistance, Constants.COLLISION_LAYER_MASK))
                {
                    backStatus = true;
                    Debug.DrawRay(_ray.origin, _ray.direction * GameData.frontBackRaysDistance, Color.red);
                }
                else
                {
                    Debug.DrawRay(_ray.origin, _rayBackDirection * GameData.frontBackRaysDistance * -1f, Color.yellow);
                }

                if (backStatus)
                {
                    _isObstacleBehind = true;
                }
                else
                {
                    _isObstacleBehind = false;
                }
            }

        }

        /// <summary>
        /// Filters the spawn points to the ones matching this car's direction and steps one place
        /// from lastSpawnPoint, updating it and direction through the refs.
        /// </summary>
        private Transform getNextGuideTransform(List<Transform> trafficSpawnPoints, ref Transform lastSpawnPoint, ref int direction)
        {
            List<Transform> permittedSpawnPoints = new List<Transform>();

            if (!_isDrivingBack)
                trafficSpawnPoints.ForEach(tsp =>
                {
                    if (tsp.GetComponent<ForwardSpawnPoint>())
                    {
                        permittedSpawnPoints.Add(tsp);
                    }
                });
            else
                trafficSpawnPoints.ForEach(tsp =>
                {
                    if (tsp.GetComponent<BackSpawnPoint>())
                    {
                        permittedSpawnPoints.Add(tsp);
                    }

                });
            int trafficSPCount;
            int maxValue;
            int currentID = 0;
            int desiredID = 0;
            int randomSign = 0;

            trafficSPCount = permittedSpawnPoints.Count;
            maxValue = trafficSPCount - 1;
            // An unknown lastSpawnPoint is logged and treated as index 0.
            if (permittedSpawnPoints.Contains(lastSpawnPoint))
            {
                currentID = permittedSpawnPoints.IndexOf(lastSpawnPoint);
            }
            else
            {
                Debug.Log("List doesn't contain targeted element");
            }

            // Index 0 always steps to index 1, so the filtered list needs at least two entries;
            // the last index steps down, and any other index adds HelperMethods.getRandomSign.
            if (currentID == 0)
            {
                desiredID = 1;
                direction = 1;
                lastSpawnPoint = permittedSpawnPoints[desiredID];
                return lastSpawnPoint;
            }
            else if (currentID == maxValue)
            {
                desiredID = currentID - 1;
                direction = -1;
                lastSpawnPoint = permittedSpawnPoints[desiredID];
                return lastSpawnPoint;
            }
            else
            {
                randomSign = HelperMethods.getRandomSign();
                desiredID = currentID + randomSign;
                direction = randomSign;
                lastSpawnPoint = permittedSpawnPoints[desiredID];
                return lastSpawnPoint;
            }
        }

        /// <summary>
        /// True when the sphere finds nothing or only this car's own collider; any second collider
        /// makes it false.
        /// </summary>
        private bool isSurroundingClearCheck()
        {
            inRange = Physics.OverlapSphere(cTransform.position, Constants.OVERLAP_SPHERE_RADIUS_15, Constants.COLLISION_LAYER_MASK);
            if (inRange.Length == 1)
            {
                int count = inRange.ToList().Where(c => c.gameObject == cGameObject).ToList().Count;
                if (count == 1)
                {
                    return true;
                }
                return false;
            }
            else if (inRange.Length > 1)
                return false;

            return true;
        }

        private void debugDrawGizmos()
        {
        }
        #endregion


        #region IAP / ADS
        private void EndGame()
        {
            sendAccident();
        }
        /// <summary>
        /// Puts the player back where KillPlayer stored deathpos and clears the dead flag.
        /// </summary>
        private void RevivePlayer()
        {

            playerCarReference.revive();
            RaceMaster.instance.isDead = false;
            playerCarReference.transform.position = RaceMaster.instance.deathpos;

        }
        
        private void KillPlayer()
        {

            // The isDead guard keeps a second contact from repeating the explosion and popup while
            // the popup is open.
            if (RaceMaster.instance.isDead)
            {
                return;
            }
            RaceMaster.instance.deathpos = playerCarReference.transform.position;

            // The explosion comes from the "Effects" pool and is tied to the player through its
            // TransformConstraint.
            Transform t = PathologicalGames.PoolManager.Pools["Effects"].Spawn(RaceMaster.instance.explodeParticlePrefab, playerCarReference.transform.position, Quaternion.identity);
            t.GetComponent<TransformConstraint>().target = playerCarReference.transform;

            playerCarReference.initializeHitAccident(_movingPosValue);
            playerCarReference.carAudio.skidSource.Stop();
            RaceMaster.instance.isDead = true;

            if (playerCarReference.carAudio.crashSoundSource != null)
            {
                playerCarReference.carAudio.crashSoundSource.volume = SettingsDataContainer.instance.soundEffectsVolume*2f;
                playerCarReference.carAudio.crashSoundSource.Play();
            }
            // The popup later calls AccidentPreventerCbFn with its result.
            RaceMaster.instance.accidentpreventer.Popup(AccidentPreventerCbFn, 1.5f);
        }

        public void AccidentPreventerCbFn(bool result)
        {
            // False ends the run by raising onAccident; true revives the player with full
            // hitpoints, a zero nitro cooldown and invultimer set to videoInvulernerabilityTime.
            if (!result)
            {
                Debug.Log("Accident false game over");
                EndGame();
            }
            else
            {
                Debug.Log("Accident true revive player");

                RevivePlayer();

                // play respawn sound
                RaceMaster.instance.playerCarReference.carAudio.respawnSource.volume = SettingsDataContainer.instance.soundEffectsVolume * 2f;
                RaceMaster.instance.playerCarReference.carAudio.respawnSource.Play();

                // Give little invincibility
                RaceMaster.instance.invultimer = GameData.videoInvulernerabilityTime;

                RaceMaster.instance.hitpoints = RaceMaster.instance.maxhitpoints;
                RaceMaster.instance.nitroCdTimer = 0f;
            }
        }
        #endregion

        #region Hit and collision events
        private void handlePlayerRepel(Collider other)
        {

            // Runs only inside the window opened by a recent hit and never during nitro.
            if (unhurtTimer <= 0 || RaceMaster.instance.nitroOn)
            {
                return;
            }

            repelTimer -= Time.deltaTime;

            // Only forward cars repel; for a slow bump with the player behind, the player's speed
            // drops to 70 percent of the lower of the two speeds.
            if (other.tag == "PlayerVehicleTag" && !_isDrivingBack && repelTimer < 0)
            {
                float deltaSpeed = Mathf.Abs(playerCarReference.RawDrivingSpeed - CurrentRawDrivingSpeed) * GameData.rawToRealSpeedMultiplier;
                if (deltaSpeed < GameData.fatalCollisionSpeedDifference)
                {
                    if (playerCarReference.transform.position.z < transform.position.z)
                    {
                        playerCarReference.RawDrivingSpeed = Mathf.Min(playerCarReference.RawDrivingSpeed, CurrentRawDrivingSpeed) * 0.7f;
                    }
                }
                unhurtTimer = 0.3f;
                repelTimer = 0.05f;
            }
        }

        /// <summary>
        /// Same slowdown as handlePlayerRepel when the player is behind, then sparks and sound.
        /// </summary>
        private void GetHitEffect()
        {
            if (playerCarReference.transform.position.z < transform.position.z)
            {
                playerCarReference.RawDrivingSpeed = Mathf.Min(playerCarReference.RawDrivingSpeed, CurrentRawDrivingSpeed) * 0.7f;
            }

            GetHitVisualAudio();
        }

        private void GetHitVisualAudio()
        {
            // Sparks spawn halfway between the two cars, 1 unit up.
            PathologicalGames.PoolManager.Pools["Effects"].Spawn(RaceMaster.instance.sparkParticlePrefab, (playerCarReference.transform.position + transform.position) * 0.5f + new Vector3(0, 1f, 0), Quaternion.identity);

            if (playerCarReference.carAudio.hitSoundSource != null)
            {
                playerCarReference.carAudio.hitSoundSource.volume = SettingsDataContainer.instance.soundEffectsVolume * 2f;
                playerCarReference.carAudio.hitSoundSource.Play();
            }
        }

        /// <summary>
        /// Knockback velocity is 8 up, 50 along the unit vector from player to car, plus 30 on z,
        /// with a random normalized spin axis; the car is handed back to TrafficMaster after 2 s.
        /// </summary>
        private IEnumerator nitroBash()
        {
            RaceMaster.instance._overtakesTracker.receiveBashScore();
            Vector3 kvel = transform.position - playerCarReference.transform.position;
            kvel.Normalize();
            transform.GetComponent<Knockback>().velocity = new Vector3(0, 8f, 0) + kvel * 50.0f + new Vector3(0, 0, 1f) * 30.0f;
            transform.GetComponent<Knockback>().rotVelocity = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)).normalized;
            yield return new WaitForSeconds(2f);
            TrafficMaster.instance.resetCar(cGameObject);
        }



        private void handlePlayerCollision(Collider other)
        {

            // Unless invultimer is running, nitro always bashes the car; otherwise an oncoming car
            // kills the player at once, while a forward car sorts the hit by speed difference.
            if (other.tag == "PlayerVehicleTag")
            {
                if (_isDrivingBack)
                {
                    if (RaceMaster.instance.invultimer <= 0)
                    {
                        if (RaceMaster.instance.nitroOn)
                        {
                            GetHitVisualAudio();
                            StartCoroutine(nitroBash());
                        }
                        else
                        {
                            KillPlayer();
                        }
                    }
                }
                else
                {
                    if (RaceMaster.instance.invultimer <= 0)
                    {
                        if (RaceMaster.instance.nitroOn)
                        {
                            GetHitVisualAudio();
                            StartCoroutine(nitroBash());
                        }
                        else
                        {

                            unhurtTimer = 0.3f;

                            // Speed gap in real units; below fatalCollisionSpeedDifference it is
                            // only a bump with a 0.15 s repel lock.
                            float deltaSpeed = Mathf.Abs(playerCarReference.RawDrivingSpeed - CurrentRawDrivingSpeed) * GameData.rawToRealSpeedMultiplier;
                            if (deltaSpeed < GameData.fatalCollisionSpeedDifference)
                            {
                                GetHitEffect();
                                repelTimer = 0.15f;
                            }
                            else
                            {
                                RaceMaster.instance._overtakesTracker.resetComboModule();

                                // Above the threshold the excess is lost as hitpoints, halved when
                                // the player is ahead; a gap 10 over the threshold costs 10 from
                                // behind or 5 from in front.
                                if (playerCarReference.transform.position.z < transform.position.z)
                                {
                                    RaceMaster.instance.hitpoints -= deltaSpeed - GameData.fatalCollisionSpeedDifference;
                                }
                                else
                                {
                                    RaceMaster.instance.hitpoints -= (deltaSpeed - GameData.fatalCollisionSpeedDifference) / 2f;
                                }

                                if (RaceMaster.instance.hitpoints <= 0)
                                {
                                    KillPlayer();
                                }
                                else
                                {
                                    GetHitEffect();
                                }
                            }
                        }
                    }
                }
            }
        }


        #endregion

        #region Event systems
        private void sendAccident()
        {
            if (onAccident != null)
            {
                onAccident();
            }
            else
            {
                Debug.LogWarning("No listeners found for event 'onAccident'");
            }
        }

        private void sendHit()
        {
            if (onHit != null)
            {
                onHit();
            }
            else
            {
                Debug.LogWarning("No listeners found for event 'onHit'");
            }
        }
        #endregion


        #region Accidents
        /// <summary>
        /// Switches the overtake module, brake lights and both turn signals together.
        /// </summary>
        private void setSystems(bool isOn)
        {
            overtakeModule.SetActive(isOn);
            carBrakeLights.SetActive(isOn);
            carLeftTurnLight.SetActive(isOn);
            carRightTurnLight.SetActive(isOn);
        }

        /// <summary>
        /// The car blinks only when the run goes on, both signals blink, and after 3 s the car goes
        /// back to TrafficMaster.
        /// </summary>
        private IEnumerator handleAccident(bool isGameOver)
        {
            if (!isGameOver)
            {
                StartCoroutine(blinkCar(8));
            }

            StartCoroutine(blinkTurnLights(8, -1));
            StartCoroutine(blinkTurnLights(8, 1));

            yield return new WaitForSeconds(3f);
            TrafficMaster.instance.resetCar(cGameObject);
        }

        /// <summary>
        /// Starts off and toggles every 0.25 s; with 8 toggles it ends with the systems on after 2
        /// s.
        /// </summary>
        private IEnumerator blinkCar(int amount)
        {
            bool isOn = false;

            while (amount > 0)
            {
                setSystems(isOn);
                isOn = !isOn;
                amount--;
                yield return new WaitForSeconds(0.25f);
            }
        }

        /// <summary>
        /// Starts on and toggles every 0.5 s, then forces the light off; 8 blinks last 4 s, and
        /// side -1 is left while 1 is right.
        /// </summary>
        private IEnumerator blinkTurnLights(int amountOfBlinks, int side)
        {
            bool isOn = true;

            if (side == -1)
            {
                while (amountOfBlinks > 0)
                {
                    carLeftTurnLight.SetActive(isOn);
                    isOn = !isOn;
                    amountOfBlinks--;
                    yield return new WaitForSeconds(0.5f);
                }
                carLeftTurnLight.SetActive(false);
            }

            if (side == 1)
            {
                while (amountOfBlinks > 0)
                {
                    carRightTurnLight.SetActive(isOn);
                    isOn = !isOn;
                    amountOfBlinks--;
                    yield return new WaitForSeconds(0.5f);
                }
                carRightTurnLight.SetActive(false);
            }
            else
            {
                yield return null;
            }

        }

        #endregion
    }
}
