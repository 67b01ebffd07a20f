/*
 * Keeps a pool of hidden traffic cars and activates them one at a time while a race is on. Start
 * reads the pool size and spawn delay from game data. The first Update builds the pool at random
 * spawn points. Later Updates check the player's speed against a start threshold and count down
 * the delay before trying to activate a random pooled car. Cars return to the pool through
 * resetCar, which DisableTrigger.onTouchDisable raises; it hides the car and moves it to a random
 * spawn point. A car's lane IDs always equal the index of its spawn point in spawnPoints.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Source.Vehicles.Base;
using System.Linq;
using Assets.Source.Utilities;
using Assets.Source.Vehicles.TrafficCars;
using Assets.Source.DataControl.Traffic;
using Assets.Source.Containers;
using Assets.Source.Game.Components;
using Assets.Source.DataControl.GameData;

namespace Assets.Source.Game.Race
{
    public class TrafficMaster : MonoBehaviour,IMessaging,ISingleton
    {
        /// <summary>
        /// Set by singleton() in Awake; a second TrafficMaster destroys its own GameObject instead
        /// of replacing this.
        /// </summary>
        public static TrafficMaster instance;

        /// <summary>
        /// The order of this list defines the lane numbering: a car's lane ID is its spawn point's
        /// index, and list neighbours are treated as adjacent lanes by getRandomNearSpawnPoint.
        /// </summary>
        public List<Transform> spawnPoints = new List<Transform>();
        /// <summary>
        /// Filled by createPoolTrafficCars, which runs once because of _isPoolCreated.
        /// </summary>
        public List<GameObject> trafficCarsPool = new List<GameObject>();

        public BasePlayerCar playerCarReference;
        public SpawnZone spawnZone;

        public ushort carsEnabled;

        private int                 _poolSize = 0;
        /// <summary>
        /// Starts at 0, so the first spawn attempt happens on the first frame that spawning is
        /// allowed.
        /// </summary>
        private float               _spawnDelayTimer;
        private float               _spawnDelayTimerMax = 1.0f;
        /// <summary>
        /// Stays false until a player reference has arrived through onPlayerRef and that car has
        /// reached the start spawn speed.
        /// </summary>
        private bool                _globalSpawnPermission;
        private bool                _isPoolCreated;
        private Vector3             _resetPosition = Vector3.zero;

        public void OnEnable()
        {
            subscribe();
        }

        public void OnDisable()
        {
            unsubscribe();
        }

        public void Awake()
        {
            singleton();
        }


        public void Start()
        {
            initializeTrafficCreator();
        }

        public void Update()
        {
            // The pool is built on the first Update, after Start has loaded _poolSize; with the
            // default of 0 no cars would be created.
            if (!_isPoolCreated)
            {
                _isPoolCreated = true;
                createPoolTrafficCars();
            }

            // While the game is off, the spawn timer is frozen and the permission is not
            // re-evaluated.
            if (RaceMaster.instance.IsGameOn)
            {
                updateTrafficCreator();
                updateSpawning();
            }
        }

        #region INITIALIZE

        private void initializeTrafficCreator()
        {
            if (spawnPoints.Count == 0)
            {
                Debug.LogError("Forward Spawn points list is null");
            }

            _spawnDelayTimerMax = GameDataContainer.instance.spawnDelayTimer;
            _poolSize = GameDataContainer.instance.trafficPoolSize;
        }

        #endregion

        private void createPoolTrafficCars()
        {
            byte i, trafficCarCounter = (byte)TrafficResourcesContainer.instance.trafficCars.Count;
            byte spawnPointsCount = (byte)spawnPoints.Count, j;

            // One instance per pool slot, each with a random model and a random spawn point; with
            // a pool size of 3 the names end in " 0", " 1" and " 2".
            for (ushort counter = 0; counter < _poolSize; counter++)
            {
                i = (byte)Random.Range(0, trafficCarCounter);
                j = (byte)Random.Range(0, spawnPointsCount);

                GameObject carObject = TrafficResourcesContainer.instance.trafficCars[i].gameObject;

                GameObject carInstance = Instantiate(carObject, spawnPoints[j].position, Quaternion.identity);
                carInstance.name = carInstance.name + " " + counter;

                TrafficCar car = carInstance.GetComponent<TrafficCar>();
                car.setSpawnReference(spawnPoints[j]);
                // Left inactive so it waits in the pool until spawnCar turns it on.
                carInstance.SetActive(false);

                carInstance.transform.parent        = ContainerMaster.instance.trafficContainer;

                // Lane IDs start as the spawn point index, the same rule resetCar applies.
                car.currentLaneID = j;
                car.desiredLaneID = j;

                trafficCarsPool.Add(carInstance);
            }
        }

        private void updateTrafficCreator()
        {
            if(playerCarReference != null)
            {
                // If no player reference exists yet, the permission keeps its previous value.
                _globalSpawnPermission = playerCarReference.carDashboard.actualRealSpeed >=
                    GameDataContainer.instance.startSpawnSpeed;
            }
        }

        private void updateSpawning()
        {
            if (_globalSpawnPermission)
            {
                _spawnDelayTimer -= Time.deltaTime;
                if (_spawnDelayTimer <= 0.0f)
                {
                    spawnCar();
                    // The timer restarts after every attempt, even if spawnCar activated nothing.
                    _spawnDelayTimer = _spawnDelayTimerMax;
                }
            }
        }

        private void spawnCar()
        {
            byte i, poolCount = (byte)trafficCarsPool.Count;
            i = (byte)Random.Range(0,poolCount);

            GameObject trafficCar = trafficCarsPool[i];

            // A busy spawn zone or an already active pick spends this attempt with no new car;
            // once every pooled car is active, no attempt succeeds until one is reset.
            if (!spawnZone.IsBusy)
            {
                if (!trafficCar.activeSelf)
                {
                    trafficCar.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Returns an active traffic car to the pool: it is deactivated and moved to a random spawn
        /// point, and its lane IDs are set to that point's index before ResetTrafficCar runs.
        /// </summary>
        public void resetCar(GameObject trafficCarObject)
        {
            byte i,spawnPointsCount = (byte)spawnPoints.Count;
            i = (byte)Random.Range(0,spawnPointsCount);

            // Inactive cars are ignored, so a repeated trigger for a car already back in the pool
            // does nothing.
            if (trafficCarObject.activeSelf)
            {
                trafficCarObject.SetActive(false);

                // Restores the collider in case it was turned off while the car was active.
                if (!trafficCarObject.GetComponent<BoxCollider>().enabled)
                {
                    trafficCarObject.GetComponent<BoxCollider>().enabled = true;
                }
           
                _resetPosition = spawnPoints[i].position;           
                trafficCarObject.GetComponent<TrafficCar>().setSpawnReference(spawnPoints[i]);
                trafficCarObject.transform.position = _resetPosition;

                trafficCarObject.GetComponent<TrafficCar>().currentLaneID = i;
                trafficCarObject.GetComponent<TrafficCar>().desiredLaneID = i;


                trafficCarObject.GetComponent<TrafficCar>().ResetTrafficCar();
            }
        }

        /// <summary>
        /// Returns a spawn point next to the given one in list order: with four points, index 0
        /// gives 1, index 3 gives 2, and index 2 gives 1 or 3.
        /// </summary>
        public Transform getRandomNearSpawnPoint(Transform currentSpawnPoint)
        {
            byte currentLaneIndex = (byte)spawnPoints.IndexOf(currentSpawnPoint);
            byte lastLaneIndex = (byte)(spawnPoints.Count - 1);
            byte id;

            if (currentLaneIndex == 0)
            {
                id = 1;
                return spawnPoints.ElementAt(id);
            }
            else if (currentLaneIndex == lastLaneIndex)
            {
                id = (byte)(lastLaneIndex - 1);
                return spawnPoints.ElementAt(id);
            }

            // default
            byte firstLaneIndex = (byte)(currentLaneIndex - 1);
            byte secondLaneIndex = (byte)(currentLaneIndex + 1);
            // Random.Range(-1, 1) returns -1 or 0; the byte cast wraps -1 to 255, so laneRoll picks
            // the lower-index lane (255) or the higher-index lane (0), each about half the time.
            float laneRoll = (byte)Random.Range(-1, 1);
             id = (laneRoll > 0) ? firstLaneIndex : secondLaneIndex;
            return spawnPoints.ElementAt(id);
        }

        private void receivePlayerReference(System.Object val)
        {
            // The cast throws InvalidCastException if the event passes an object that is not a
            // BasePlayerCar.
            playerCarReference = (BasePlayerCar)val;
        }

        #region SUBSCRIBING

        /// <summary>
        /// Called from OnEnable and undone in OnDisable, so the handlers only run while this
        /// component is enabled.
        /// </summary>
        public void subscribe()
        {
            BasePlayerCar.onPlayerRef += receivePlayerReference;
            DisableTrigger.onTouchDisable += resetCar;
        }

        public void unsubscribe()
        {
            BasePlayerCar.onPlayerRef -= receivePlayerReference;
            DisableTrigger.onTouchDisable -= resetCar;
        }

        #endregion

        public void singleton()
        {
            if (instance != null)
            {
                DestroyImmediate(gameObject);
                return;
            }
            instance = this;
        }
    }
}
