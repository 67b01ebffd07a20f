/*
 * Reports a tile to listeners of the static onTriggerEnter event once the player car has passed
 * it; TilesMaster listens and recycles the tile. Setup runs on the first Update rather than in
 * Start. It caches the root's BaseTile and the player car from RaceMaster and switches to position
 * checks. With UseCollider false, each Update compares z positions; with it true, only trigger
 * entry by an object tagged PlayerVehicleTag reports.
 */
using UnityEngine;
using Assets.Source.Game.Race;
using Assets.Source.TileControl.Base;
using Assets.Source.Utilities;
using Assets.Source.Vehicles.Base;

namespace Assets.Source.TileControl.Components
{
    /// <summary>
    /// Monitoruj obecność samochodu w triggerze, przekaż sygnał do zwolnienia zasobu do odpowiedniej klasy
    /// </summary>
    [RequireComponent(typeof(BoxCollider))]
    public class TilesTrigger : CustomMono
    {
        public GameObject rootGameObject;

        private BaseTile tile;
        public Vector3 _tempPosition = Vector3.zero;
        public Vector3 _playerPosition;
        public Vector3 _tilePosition;
        public BasePlayerCar _playerCarRef;
        public bool _wasTriggered;
        public bool _isEqual;
        public bool UseCollider;

        private bool tileInit;

        public void Awake()
        {
            initializeCustomMono();
        }

        public void Start()
        {
            tileInit = false;
        }

        public void Update()
        {
            // Runs once. Start only clears the flag, so setup waits for the first Update.
            if(!tileInit)
            {
                tileInit = true;
                initializeTile();
            }

            if(!UseCollider)
            {
                monitorPosition();
            }
        }

        public static event onTrigger onTriggerEnter;

        public void OnTriggerEnter(Collider vehicleCollider)
        {
            if(UseCollider)
            {
                reactOnVehicle(vehicleCollider);
            }
        }
        
        private void monitorPosition()
        {
            _playerPosition = _playerCarRef.cTransform.position;
            _tilePosition = cTransform.position;
            // True when the car is more than 0.0001 ahead on z, for example car at 5.0 and trigger
            // at 4.0. The report is raised on every frame for which this holds, not just once.
            _isEqual = _playerPosition.z - _tilePosition.z > 0.0001f;

            if (_isEqual)
            {
                reportToMaster(tile);
            }
        }

        public void resetTileTrigger()
        {
            _wasTriggered = false;
        }

        private void initializeTile()
        {
            if (rootGameObject == null)
            {
                Debug.LogError("Root Game Object is null");
            }

            tile = rootGameObject.GetComponent<BaseTile>();

            //Przy poczatkowej generacji sie mogą zderzyć ze sobą
            cBoxCollider.isTrigger = true;

            _playerCarRef = RaceMaster.instance.playerCarReference;
            // From here on, position checks replace collider events, whatever was set in the
            // Inspector.
            UseCollider = false;
        }

        private void reactOnVehicle(Collider vehicleCollider)
        {
            // Matched by tag string; other colliders entering are ignored.
            if (vehicleCollider.gameObject.tag == "PlayerVehicleTag")
            {
                reportToMaster(tile);
            }
        }

        private void reportToMaster(BaseTile tile)
        {
            if (onTriggerEnter != null)
            {
                onTriggerEnter(tile);
            }
            else
            {
                Debug.LogWarning("No listeners found for event 'onTriggerEnter'");
            }
        }

        //W razie potrzeby, np. Damage server i nie chcemy żeby tile zniknął 
        private void disableAndRelocate()
        {
            if (rootGameObject.activeSelf)
            {
                rootGameObject.SetActive(false);
            }
        }
    }
}
