using Assets.Source.Audio.Components;
using Assets.Source.DataControl.CarsData;
using Assets.Source.DataControl.CarsData.Components;
using Assets.Source.GarageSystem.Components;
using Assets.Source.UI;
using Assets.Source.UI.Base;
using Assets.Source.UI.Components;
using Assets.Source.UI.Master;
using Assets.Source.Utilities;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Source.GarageSystem
{
    // Garage logic handler for the project. Includes functions to static and synamic refreshes.
    public class GarageMaster : MonoBehaviour, IMessaging, ISingleton
    {
        // Singleton:
        public static GarageMaster instance = null;                      // Garage Master singleton.

        // Indices
        [HeaderAttribute("Selections Indices")]
        [ShowOnly]         public byte carSelectionIndex;                          // Car selection index. 
        /// <summary>
        /// The valid range is 0 to the number of wheel packs on car 0 minus one. Larger values are
        /// reset to 0 each frame.
        /// </summary>
        [ShowOnly]         public byte wheelsSelectionIndex;                       // Selected wheel pack index.
        /// <summary>
        /// The valid range is 0 to the number of paints minus one. Larger values are reset to 0
        /// each frame.
        /// </summary>
        [ShowOnly]         public byte paintSelectionIndex;                        // Paint selection index. 

        // Locks
        [HeaderAttribute("Locked items")]
        [ShowOnly]         public bool isCurrentCarUnlocked;                       // Is the current car unlocked?
        [ShowOnly]         public bool isCurrentWheelPackUnlocked;                 // Is the current wheel pack unlocked? 
        [ShowOnly]         public bool isCurrentPaintUnlocked;                     // Is the current paint unlocked? 

        // Selection's specifications:
        [HeaderAttribute("Selected car specifications")]
        [ShowOnly]         public ushort speed;                                    // Selected car speed value.
        [ShowOnly]         public ushort handling;                                 // Selected car handling value.
        [ShowOnly]         public ushort braking;                                  // Selected car braking value.
        [ShowOnly]         public ushort speedLimitVal;                            // Selected car speed limit value.
        [ShowOnly]         public ushort handlingLimitVal;                         // Selected car handling limit value.
        [ShowOnly]         public ushort brakingLimitVal;                          // Selected car braking limit value.

        // Selection's upgrades prices:
        [HeaderAttribute("Selected car upgrades prices")]
        [ShowOnly]         public uint speedUpgradePrice;                          // Speed upgrade price.
        [ShowOnly]         public uint handlingUpgradePrice;                       // Handling upgrade price.
        [ShowOnly]         public uint brakingUpgradePrice;                        // Braking upgrade price.

        // Upgrades full callers:
        [HeaderAttribute("Full upgrades")]
        [ShowOnly] public bool isCurrentSpeedUpgradeFull;                   // Speed upgrade full?
        [ShowOnly] public bool isCurrentHandlingUpgradeFull;                // Handling upgrade full?
        [ShowOnly] public bool isCurrentBrakingUpgradeFull;                 // Braking upgrade full?

        // Pricings for the selections:
        [HeaderAttribute("Selected items prices")]
        [ShowOnly]         public uint selectedCarPrice;                           // Selected car price.
        [ShowOnly]         public uint selectedCarDiaPrice;                       // Selected car Dia price.
        [ShowOnly]         public uint selectedWheelPrice;                         // Selected wheel price.
        [ShowOnly]         public uint selectedPaintPrice;                         // Selected paint price.

        // Selections lock checks:
        [ShowOnly]         public bool selectedWheelIsUnlocked;                    // Selected wheel's lock state.  
        [ShowOnly]         public bool selectedPaintIsUnlocked;                    // Selected paint's lock state.
        
        public GarageSpawner        garageSpawner = null;                   // Handler for generating cars and paints from Resources. 
        public GarageSynchronizer   garageSync = null;                      // Sync handler for fetching real time data.
        public GarageMerchant       garageMerchant = null;                  // Transactions for the car selection process.   
        public SwipeHandler         swipeHandler = null;              

        // Objects inside ingame scene for spawning.
        private GameObject          carsParent = null;                       // Container for all cars. For garage selection.
        private GameObject          paintsParent = null;                     // Container for all paints.

        // Frame counter for throttled interface refreshes.
        private int                 counter;
        private int                 counterMax;

        /// <summary>
        /// The swipe rotation is skipped only while this panel is assigned and active.
        /// </summary>
        public GameObject           splashPanel;                             // While active, swipe rotation is skipped.

        [HideInInspector]
        public List<GarageCar>      garageCars = new List<GarageCar>();      // Spawned cars list. No null checks.
        private List<GaragePaint>   paintsObjects = new List<GaragePaint>(); // Spawned paints list. 

        /// <summary>
        /// Unity default Awake, instantiate singleton.
        /// </summary>
        public void Awake()
        {
            singleton();
        }

        /// <summary>
        /// Unity default OnEnable, subscribe the singleton to events.
        /// </summary>
        public void OnEnable()
        {
            subscribe();
        }

        /// <summary>
        /// Unity default OnDisable, unsubscribe the singleton from events.
        /// </summary>
        public void OnDisable()
        {
            // The selection is saved before unsubscribing, so the value stored is the last one
            // chosen by the player.
            PlayerPrefs.SetInt("favoritecar", carSelectionIndex);
            // This pairs with subscribe in OnEnable, so re-enabling the object never adds a second
            // copy of each handler.
            unsubscribe();
        }

        /// <summary>
        /// Unity default OnDestroy, destroy references and close threads.
        /// </summary>
        public void OnDestroy()
        {
            // The merchant is created in Start; a duplicate destroyed in Awake has none.
            if (garageMerchant != null)
                garageMerchant.Destroy();
        }

        /// <summary>
        /// Unity default Start, cache reusable instances here.
        /// </summary>
        public void Start()
        {
            createGarageModules();
            createParentObjects();
            createCars();
            createPaints();
            initialzeCounter();

            // This is read after the cars are spawned. The cast keeps only the low byte of the
            // stored int. Values out of range are corrected by ValidateCarIndex in Update.
            carSelectionIndex = (byte)PlayerPrefs.GetInt("favoritecar", 0);            
        }
        
        /// <summary>
        /// Order matters here. The car index is validated first, because every later step indexes
        /// garageCars with it. Sync comes before the selection and lock checks so that they read
        /// this frame's data. The creator is updated last so that it gets the final indices.
        /// </summary>
        public void Update()
        {
            // Validate selections. Wheel and paint indices past their lists go back to 0 before the
            // sync reads them.
            ValidateCarIndex(ref carSelectionIndex, garageCars);
            if (wheelsSelectionIndex >= garageCars[0].wheelsFL.Count) wheelsSelectionIndex = 0;
            if (paintSelectionIndex >= paintsObjects.Count) paintSelectionIndex = 0;

            // Synchronizing garage every frame.
            synchronizeGarage();                        

            // Updating garage after synchronization.
            updateSelections();
            updateLockChecks();

            // Reseting index based on locks.
            if (!isCurrentCarUnlocked) {
                resetSelections(null);
            }

            // Updating vehicle creator after realtime.
            updateCreatedComposition(garageSync, carSelectionIndex, wheelsSelectionIndex, paintSelectionIndex);
        }

        /// <summary>
        /// Create necessary garage modules with default constructor.
        /// </summary>
        private void createGarageModules()
        {
            // The modules are plain objects created with new, not components. They must exist
            // before the spawn calls below use garageSpawner.
            garageSpawner = new GarageSpawner();
            garageSync = new GarageSynchronizer();
            garageMerchant = new GarageMerchant();
            swipeHandler = new SwipeHandler();
        }

        /// <summary>
        /// Create parent objects to organize spawned prefabs and contain transform instances.
        /// </summary>
        private void createParentObjects()
        {
            // Creating required GameObjects with their transforms for MonoBehaviour prefabs.
            carsParent = new GameObject("CarsParent");
            // The containers are parented to this object, so the spawned cars and paints are
            // destroyed with the garage.
            carsParent.transform.parent = transform;

            paintsParent = new GameObject("PaintsParent");
            paintsParent.transform.parent = transform;
        }

        /// <summary>
        /// Spawn all cars, wheels included into the garage.
        /// </summary>
        private void createCars()
        {
            // This replaces the empty list from the field initialiser. From here on every index
            // into garageCars assumes the spawner returned at least one car.
            garageCars = garageSpawner.createBodiesObject(carsParent.transform);
        }

        /// <summary>
        /// Spawn all paints into the garage.
        /// </summary>
        private void createPaints()
        {
            paintsObjects = garageSpawner.createPaintsObjects(paintsParent.transform);
        }

        /// <summary>
        /// Add and initialize garage rotator on garage master singleton.
        /// </summary>
        private void createRotator()
        {
            gameObject.AddComponent<GarageRotator>();
        }

        /// <summary>
        /// Reset the refresh counter to its maximum.
        /// </summary>
        private void initialzeCounter()
        {
            counter = counterMax;
        }

        /// <summary>
        /// Refresh garage after selections made.
        /// </summary>
        private void updateSelections()
        {
            // Refresh garage.
            updateCarSelection(ref carSelectionIndex, garageCars);
            updateWheelsSelection(ref wheelsSelectionIndex, garageCars);
            updatePaintSelection(ref paintSelectionIndex, paintsObjects);
            updateCarPaint(carSelectionIndex, paintSelectionIndex);

            // The specs, the full flags and the prices refresh only when the countdown runs out,
            // so they can lag behind the selection by up to counterMax frames. When counterMax is
            // zero or one, the block runs every frame.
            counter--;
            if (counter <= 0) {
                counter = counterMax;

                // Update selection specs.            
                updateSelectionSpecsInterface(carSelectionIndex, ref speed, ref handling, ref braking, ref speedLimitVal, ref handlingLimitVal, ref brakingLimitVal);

                // Refresh upgrade prices.
                getSpeedUpgradeFull(ref isCurrentSpeedUpgradeFull);
                getHandlingUpgradeFull(ref isCurrentHandlingUpgradeFull);
                getBrakingUpgradeFull(ref isCurrentBrakingUpgradeFull);

                // Refresh pricings.
                updatePricing();
            }

            // Update camera rotation.
            updateSwipeRotation(); 
        }

        /// <summary>
        /// Re-calculate garage swipe rotation.
        /// </summary>
        private void updateSwipeRotation()
        {
            // While the splash panel is shown, swipes do not orbit the camera.
            if (splashPanel != null && splashPanel.activeSelf)
                return;

            // The swipe is sampled only when rotation is allowed, so input made during the splash
            // is not applied afterwards.
            swipeHandler.updateSwipe();

            // The camera is looked up on Camera.main every frame. If there is no main camera, this
            // throws before the null check below.
            OrbitalCamera orbital = Camera.main.GetComponent<OrbitalCamera>();

            if (orbital) {
                // A vertical swipe orbits in the opposite direction and a horizontal swipe in the
                // same direction. Both are scaled by 0.4, so a delta of 10 moves the camera by 4.
                orbital.MoveSpherical(-swipeHandler.dy * 0.4f, swipeHandler.dx * 0.4f);
            } else {
                Debug.Log("Cam not found");
            }

        }

        /// <summary>
        /// Validate car index bounds, repeats to the end.
        /// </summary>
        /// <param name="index"> Selected car index. </param>
        /// <param name="cars"> Garage cars list to calculate array borders. </param>
        public void ValidateCarIndex(ref byte index, List<GarageCar> cars)
        {
            // Worked example of the wraparound: with 6 cars, length is 5. Stepping back from 0
            // adds 255, so the index becomes 255 and is mapped to 5. Stepping forward from 5 gives
            // 6, which is mapped to 0. With an empty list, length itself becomes 255.
            byte length = (byte)(cars.Count - 1);

            // If we are above max value, set index to zero.
            if (index > length && index < 255) {
                index = 0;
            }
            // If we are below zero value, set index to max.
            if (index == 255) {
                index = length;
            }
        }

        /// <summary>
        /// Re-calculate car index and refresh garage instances and variables.
        /// </summary>
        /// <param name="index"> Index from UI. </param>
        /// <param name="cars"> Garage car instances. </param>
        private void updateCarSelection(ref byte index, List<GarageCar> cars)
        {
            // Validate index.
            ValidateCarIndex(ref index, cars);

            // Updating selections.
            byte length = (byte)cars.Count;
            
            // SetActive is called only when the state differs, which avoids toggling objects every
            // frame. Exactly one car ends up active.
            for (byte i = 0; i < length; i++) {
                if(i != index) {
                    if(cars[i].gameObject.activeSelf)
                        cars[i].gameObject.SetActive(false);
                }
                else {
                    if(!cars[i].gameObject.activeSelf)
                        cars[i].gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Re-calculate wheels index and refresh garage instances and variables.
        /// </summary>
        /// <param name="index"> Index from UI. </param>
        /// <param name="cars"> Garage car instances. </param>
        private void updateWheelsSelection(ref byte index, List<GarageCar> cars)
        {
            // The pack count is taken from car 0's front-left wheels, so every car must have at
            // least as many wheel packs as car 0. The list must not be empty.
            byte wheelLength = (byte)(cars[0].wheelsFL.Count - 1);
            if (index > wheelLength) {
                index = 0;
            }
            // The same pack index is applied to every spawned car, including hidden ones, so
            // switching cars keeps the chosen wheels.
            foreach (GarageCar car in cars) {
                car.visibleWheels(index);
            }
        }

        /// <summary>
        /// Re-calculate paints index and refresh garage instances and variables.
        /// </summary>
        /// <param name="index"> Index from UI. </param>
        /// <param name="paints"> Paint color instances. </param>
        private void updatePaintSelection(ref byte index, List<GaragePaint> paints)
        {
            byte length = (byte)paints.Count;
            byte paintLength = (byte)(paints.Count - 1);
            if (index > paintLength) {
                index = 0;
            }

            // Exactly one paint object stays active: the one at the selected index.
            for (byte i = 0; i < length; i++) {
                if (i != index) {
                    if (paints[i].gameObject.activeSelf)
                        paints[i].gameObject.SetActive(false);
                } else {
                    if (!paints[i].gameObject.activeSelf)
                        paints[i].gameObject.SetActive(true);
                }
            }

        }

        /// <summary>
        /// Re-calculate car and paint couple's index and refresh garage instances and variables.
        /// </summary>
        /// <param name="carIndex"> Car index. </param>
        /// <param name="paintIndex"> Paint index. </param>
        private void updateCarPaint(byte carIndex, byte paintIndex)
        {
            // The paint is applied only when the colour differs, so setPaint is not called every
            // frame.
            if (garageCars[carIndex].getPaint() != paintsObjects[paintIndex].paintColor) {
                garageCars[carIndex].setPaint(paintsObjects[paintIndex].paintColor);
            }
        }

        /// <summary>
        /// Subscriber for car switch calls of UI.
        /// </summary>
        /// <param name="val"> Adder index. </param>
        private void updateCarSelectionIndex(object val)
        {
            // The event sends a boxed int step, normally +1 or -1. Casting -1 to byte gives 255,
            // and byte addition wraps, so 0 + 255 = 255 and 3 + 255 = 2. ValidateCarIndex turns
            // 255 into the last index on the next refresh.
            int step = (int)val;
            carSelectionIndex += (byte)step;
        }

        /// <summary>
        /// Subscriber for wheels pack switch calls of UI.
        /// </summary>
        /// <param name="val"> Adder index. </param>
        private void updateWheelsSelectionIndex(object val)
        {
            // Unboxing needs a boxed byte. DoWheelSelect passes a byte, so it succeeds there; a
            // boxed int from an event would throw InvalidCastException.
            wheelsSelectionIndex = (byte)val;
        }

        /// <summary>
        /// Subscriber for paint switch calls of UI.
        /// </summary>
        /// <param name="val"> Adder index. </param>
        private void updatePaintSelectionIndex(object val)
        {
            // Same rule as for wheels: the boxed value must be a byte, which is what DoPaintSelect
            // supplies.
            paintSelectionIndex = (byte)val;
        }

        /// <summary>
        /// Refresh selection's visual specifications: speed, handling, braking and also their limits, for the garage interface.
        /// </summary>
        /// <param name="carIndex"> Index of the selected car. </param>
        /// <param name="speed"> Reference for the speed variable. </param>
        /// <param name="handling"> Reference for the handling variable. </param>
        /// <param name="braking"> Reference for the braking variable. </param>
        /// <param name="speedLimit"> Reference for the speed limit variable. </param>
        /// <param name="handlingLimit"> Reference for the handling limit variable. </param>
        /// <param name="brakingLimit"> Reference for the braking limit variable. </param>
        private void updateSelectionSpecsInterface(byte carIndex, ref ushort speed, ref ushort handling, ref ushort braking,
                                                   ref ushort speedLimit, ref ushort handlingLimit, ref ushort brakingLimit)
        {
            // Visual specs:
            speed = garageCars[carIndex].speed;
            handling = garageCars[carIndex].handling;
            braking = garageCars[carIndex].braking;

            // Visual specs' limits:
            speedLimit = garageCars[carIndex].speedLimitVal;
            handlingLimit = garageCars[carIndex].handlingLimitVal;
            brakingLimit = garageCars[carIndex].brakingLimitVal;
            
            // Setting up upgrade prices:

            // Speed:
            speedUpgradePrice = garageMerchant.updateUpgradePriceForSelection(getSpeedDefaultValue(carIndex), 
                                                                              getCurrentSpeedValue(carIndex), 
                                                                              getSpeedMaxValue(carIndex));

            // Handling:
            handlingUpgradePrice = garageMerchant.updateUpgradePriceForSelection(getHandlingDefaultValue(carIndex), 
                                                                                 getCurrentHandlingValue(carIndex), 
                                                                                 getHandlingMaxValue(carIndex));

            // Braking:
            brakingUpgradePrice = garageMerchant.updateUpgradePriceForSelection(getBrakingDefaultValue(carIndex),
                                                                                getCurrentBrakingValue(carIndex),
                                                                                getBrakingMaxValue(carIndex));
        }

        /// <summary>
        /// Synchronize the runtime garage after upgrade calls.
        /// </summary>
        private void synchronizeGarage()
        {
            synchronizeCarSpecs(carSelectionIndex);
            synchronizeWheels(carSelectionIndex, wheelsSelectionIndex);
            synchronizePaints(paintSelectionIndex);
        }

        /// <summary>
        /// Fetch controllers for car specifications and pull the data from them.
        /// </summary>
        /// <param name="carIndex"> Car index. </param>
        private void synchronizeCarSpecs(byte carIndex)
        {
            CarSpecifications carSpecs = new CarSpecifications();
            PermanentCarData carPermanentData = new PermanentCarData();

            // The sync fills both structs by ref. Only the selected car's GarageCar gets fresh
            // data; other cars keep whatever was last written while they were selected.
            garageSync.synchronizeCarSpecs(carIndex, ref carSpecs, ref carPermanentData);

            // Copied values include the limits and defaults, which the upgrade bounds and pricing
            // below read back from garageCars.
            garageCars[carIndex].cruisespeed = carPermanentData.cruisespeed;
            garageCars[carIndex].speed = carSpecs.speed;
            garageCars[carIndex].handling = carSpecs.handling;
            garageCars[carIndex].braking = carSpecs.braking;
            garageCars[carIndex].isUnlocked = carSpecs.isUnlocked;

            garageCars[carIndex].speedLimitVal = carPermanentData.speedLimitVal;
            garageCars[carIndex].handlingLimitVal = carPermanentData.handlingLimitVal;
            garageCars[carIndex].brakingLimitVal = carPermanentData.brakingLimitVal;

            garageCars[carIndex].speedDefalutVal = carPermanentData.speedDefaultVal;
            garageCars[carIndex].handlingDefaultVal = carPermanentData.handlingDefaultVal;
            garageCars[carIndex].brakingDefaultVal = carPermanentData.brakingDefaultVal;

            garageCars[carIndex].price = carPermanentData.price;
            garageCars[carIndex].diaprice = carPermanentData.diaprice;
        }

        /// <summary>
        /// Fetch wheels specifications and refresh GO's.
        /// </summary>
        /// <param name="carIndex"> Car index. </param>
        /// <param name="wheelsIndex"> Wheel pack index. </param>
        private void synchronizeWheels(byte carIndex, byte wheelsIndex)
        {
            uint price = 0;
            WheelSpecifications wheelSpecs = new WheelSpecifications();

            // The wheel data depends only on the pack index, not on the car, so the same lock
            // state and price apply to that pack on every car.
            garageSync.synchronizeWheels(wheelsIndex, ref wheelSpecs, ref price);

            bool isUnlocked = wheelSpecs.isUnlocked;
            // All four wheel lists get the same state. Readers such as the lock check and the
            // price refresh look only at the front-left wheel.
            garageCars[carIndex].wheelsFL[wheelsIndex]
                .GetComponent<GarageWheel>()
                .isUnlocked = isUnlocked;
            garageCars[carIndex].wheelsFL[wheelsIndex]
                .GetComponent<GarageWheel>()
                .price = price;

            garageCars[carIndex].wheelsFR[wheelsIndex]
                .GetComponent<GarageWheel>()
                .isUnlocked = isUnlocked;
            garageCars[carIndex].wheelsFR[wheelsIndex]
                .GetComponent<GarageWheel>()
                .price = price;

            garageCars[carIndex].wheelsRL[wheelsIndex]
                .GetComponent<GarageWheel>()
                .isUnlocked = isUnlocked;
            garageCars[carIndex].wheelsRL[wheelsIndex]
                .GetComponent<GarageWheel>()
                .price = price;

            garageCars[carIndex].wheelsRR[wheelsIndex]
                .GetComponent<GarageWheel>()
                .isUnlocked = isUnlocked;
            garageCars[carIndex].wheelsRR[wheelsIndex]
                .GetComponent<GarageWheel>()
                .price = price;
        }

        /// <summary>
        /// Fetch paints specifications and refresh GO's.
        /// </summary>
        /// <param name="paintIndex"> Paint slot index. </param>
        private void synchronizePaints(byte paintIndex)
        {
            uint price = 0;
            PaintSpecifications paintSpecs = new PaintSpecifications();

            // The price starts at 0 and stays 0 unless the sync writes to it.
            garageSync.synchronizePaints(paintIndex, ref paintSpecs, ref price);

            bool isUnlocked = paintSpecs.isUnlocked;
            paintsObjects[paintIndex].isUnlocked = isUnlocked;
            paintsObjects[paintIndex].price = price;
        }

        /// <summary>
        /// Refresh lock location values after upgrade calls.
        /// </summary>
        private void updateLockChecks()
        {
            // Currents.
            isCurrentCarUnlocked = getCurrentCarLockState(carSelectionIndex);
            // Only the lock of the current car gates the reset in Update. The wheel and paint
            // flags are informational.
            isCurrentWheelPackUnlocked = getCurrentWheelPackLockState(carSelectionIndex, wheelsSelectionIndex);
            isCurrentPaintUnlocked = getCurrentPaintLockState(paintSelectionIndex);
        }

        /// <summary>
        /// Get lock state of currently selected car.
        /// </summary>
        /// <param name="carIndex"> Selection car index. </param>
        /// <returns> Is the selected car unlocked? </returns>
        private bool getCurrentCarLockState(byte carIndex)
        {
            return garageCars[carIndex].isUnlocked;
        }

        /// <summary>
        /// Get lock state of currently selected wheel pack.
        /// </summary>
        /// <param name="carIndex"> Selected car index. </param>
        /// <param name="wheelsIndex"> Selected wheel pack index. </param>
        /// <returns> Is the selected wheel pack unlocked? </returns>
        private bool getCurrentWheelPackLockState(byte carIndex, byte wheelsIndex)
        {
            // The front-left wheel stands for the whole pack, because synchronizeWheels writes the
            // same state to all four.
            return garageCars[carIndex].wheelsFL[wheelsIndex].GetComponent<GarageWheel>().isUnlocked;
        }

        /// <summary>
        /// Get lock state of currently selected paint.
        /// </summary>
        /// <param name="paintIndex"> Selected paint index. </param>
        /// <returns> Is the selected paint unlocked? </returns>
        private bool getCurrentPaintLockState(byte paintIndex)
        {
            return paintsObjects[paintIndex].isUnlocked;
        }

        /// <summary>
        /// Subscriber to event for resetting locked item selections after certain UI panel calls.
        /// </summary>
        /// <param name="val"> Empty. </param>
        private void resetSelections(object val)
        {
            // Validate current indices.
            byte carIndex = carSelectionIndex;
            byte wheelIndex = wheelsSelectionIndex;
            byte paintIndex = paintSelectionIndex;

            // Validate lock states.
            bool selectionLockState = paintsObjects[paintIndex].isUnlocked; 
            if (selectionLockState == false)
                paintSelectionIndex = 0;

            // Index 0 is assumed to be a valid pack for this car's wheel lists.
            selectionLockState = garageCars[carIndex].wheelsFL[wheelIndex].GetComponent<GarageWheel>().isUnlocked;
            if (selectionLockState == false)
                wheelsSelectionIndex = 0;
        }

        /// <summary>
        /// Get current selected car specifications into struct.
        /// </summary>
        /// <param name="carIndex"> Index of the selected car. </param>
        /// <returns> Car specs structure that is active-selected. </returns>
        private CarSpecifications getCurrentCarSpecs(byte carIndex)
        {
            // This is built from the GarageCar fields, so it reflects the last sync of this car,
            // not a fresh read.
            return new CarSpecifications( 
                    speedDefaultVal:    garageCars[carIndex].speedDefalutVal,
                    speedLimitVal:      garageCars[carIndex].speedLimitVal,
                    speed:              garageCars[carIndex].speed,

                    handlingDefaultVal: garageCars[carIndex].handlingDefaultVal,
                    handlingLimitVal:   garageCars[carIndex].handlingLimitVal,
                    handling:           garageCars[carIndex].handling,

                    brakingDefaultVal:  garageCars[carIndex].brakingDefaultVal,
                    brakingLimitVal:    garageCars[carIndex].brakingLimitVal,
                    braking:            garageCars[carIndex].braking,

                    isUnlocked:         garageCars[carIndex].isUnlocked,
                    price:              garageCars[carIndex].price,
                    diaprice:           garageCars[carIndex].diaprice
                    );
        }

        /// <summary>
        /// Update all values required for successfull creator composition.
        /// </summary>
        /// <param name="garageSync"> Garage sync module. </param>
        /// <param name="carIndex"> Car index. </param>
        /// <param name="wheelsIndex"> Wheel pack index. </param>
        /// <param name="paintIndex"> Paint index. </param>
        private void updateCreatedComposition(GarageSynchronizer garageSync, byte carIndex, byte wheelsIndex, byte paintIndex)
        {
            // Fetching active-selected volatile resources to be immediately updated on creator. 
            GameObject activeCar = garageCars[carIndex].gameObject;
            GameObject activeWheelPack = garageCars[carIndex].wheelsFL[wheelsIndex];
            GameObject activePaint = paintsObjects[paintIndex].gameObject;

            // Each line builds a new struct; only one field of each is used.
            ushort speed = getCurrentCarSpecs(carIndex).speed;
            ushort handling = getCurrentCarSpecs(carIndex).handling;
            ushort braking = getCurrentCarSpecs(carIndex).braking;

            // Updating these variables on the creator resource slots.
            garageSync.updateVehicleCreatorBodyResource(activeCar);             // Active car.
            garageSync.updateVehicleCreatorWheelResource(activeWheelPack);      // Active wheel pack.
            garageSync.updateVehicleCreatorPaintResource(activePaint);          // Active paint.            
            garageSync.updateVehicleCreatorSpecsResources(speed, handling, braking);   // Their stats.
        }

        /// <summary>
        /// Refresh pricings on UI for existing selection.
        /// </summary>
        private void updatePricing()
        {
            // The car price and the Dia price are both copied, whatever the lock state is, so the
            // interface can show both.
            updateSelectedCarPrice(carSelectionIndex, ref selectedCarPrice, ref selectedCarDiaPrice);
            updateSelectedWheelPrice(carSelectionIndex, wheelsSelectionIndex, ref selectedWheelPrice, ref selectedWheelIsUnlocked);
            updateSelectedPaintPrice(paintSelectionIndex, ref selectedPaintPrice, ref selectedPaintIsUnlocked);
        }

        /// <summary>
        /// Update prices for currently selected car.
        /// </summary>
        /// <param name="carIndex"> Selection index for the car. </param>
        /// <param name="price"> Reference to the variable. </param>
        /// <param name="diaprice"> Reference to the Dia price variable. </param>
        private void updateSelectedCarPrice(byte carIndex, ref uint price, ref uint diaprice)
        {
            price = garageCars[carIndex].price;
            diaprice = garageCars[carIndex].diaprice;
        }

        /// <summary>
        /// Update prices for currently selected car wheel.
        /// </summary>
        /// <param name="carIndex"> Currently active selected car index. </param>
        /// <param name="wheelIndex"> Currently active selected wheel pack index. </param>
        /// <param name="price"> Reference for the wheel purchase price. </param>
        /// <param name="unlocked"> Reference for wheel unlock state. </param>
        private void updateSelectedWheelPrice(byte carIndex, byte wheelIndex, ref uint price, ref bool unlocked)
        {
            // Price and lock state come from the front-left wheel, matching the lock check above.
            price = garageCars[carIndex].wheelsFL[wheelIndex].GetComponent<GarageWheel>().price;
            unlocked = garageCars[carIndex].wheelsFL[wheelIndex].GetComponent<GarageWheel>().isUnlocked;
        }

        /// <summary>
        /// Update prices for currently selected car paint.
        /// </summary>
        /// <param name="paintIndex"> Currently active selected paint color index. </param>
        /// <param name="price"> Reference for the paint purchase price. </param>
        /// <param name="unlocked"> Reference for paint unlock state. </param>
        private void updateSelectedPaintPrice(byte paintIndex, ref uint price, ref bool unlocked)
        {
            price = paintsObjects[paintIndex].price;
            unlocked = paintsObjects[paintIndex].isUnlocked;
        }

        /// <summary>
        /// Callback for wheel selection.
        /// </summary>
        /// <param name="index"> Wheel pack index. </param>
        public void DoWheelSelect(int index)
        {
            // Casting to byte happens here so the boxed value is a byte. Indices above 255 are
            // truncated, so 256 becomes 0.
            updateWheelsSelectionIndex((byte)index);
        }

        /// <summary>
        /// Callback for paint selection.
        /// </summary>
        /// <param name="index"> Paint index. </param>
        public void DoPaintSelect(int index)
        {
            // Casting to byte happens here so the boxed value is a byte. Indices above 255 are
            // truncated.
            updatePaintSelectionIndex((byte)index);
        }

        /// <summary>
        /// Upgrade callback handle to a specific upgrade path.
        /// </summary>
        public void DoUpgradePower()
        {
            upgradeStats(UpgradeButton.UPGRADE_TYPE.SPEED);
        }
        public void DoUpgradeHandling()
        {
            upgradeStats(UpgradeButton.UPGRADE_TYPE.HANDLING);
        }
        public void DoUpgradeBraking()
        {
            upgradeStats(UpgradeButton.UPGRADE_TYPE.BRAKING);
        }

        /// <summary>
        /// Subscriber to receive upgrade requests from UI.
        /// </summary>
        /// <param name="value">After button click, upgrade type requested.</param>
        private void receiveUpgradeRequest(object value)
        {
            // The value must be a boxed int holding an UPGRADE_TYPE value. A type outside the
            // three cases does nothing in upgradeStats.
            UpgradeButton.UPGRADE_TYPE type = (UpgradeButton.UPGRADE_TYPE)(int)value;

            upgradeStats(type);
        }

        /// <summary>
        /// Calculate an upgrade's increment value for the user after button requests.
        /// </summary>
        /// <param name="upgradeType">Which upgrade type is requested?</param>
        /// <returns>Number for addition to the stats.</returns>
        public ushort GetUpgradeIncrementValue(UpgradeButton.UPGRADE_TYPE upgradeType)
        {
            const ushort percentage = GameData.upgradePercentage;
            ushort oldValue = 0;
            ushort newValue = 0;

            switch (upgradeType) {
                case UpgradeButton.UPGRADE_TYPE.BRAKING: 
                    ushort brakingMax = getBrakingMaxValue(carSelectionIndex);
                    oldValue = getCurrentBrakingValue(carSelectionIndex);
                    newValue = getNewStatsValue(oldValue, percentage, brakingMax);
                    break;
                case UpgradeButton.UPGRADE_TYPE.HANDLING: 
                    ushort handlingMax = getHandlingMaxValue(carSelectionIndex);
                    oldValue = getCurrentHandlingValue(carSelectionIndex);
                    newValue = getNewStatsValue(oldValue, percentage, handlingMax);
                    break;
                case UpgradeButton.UPGRADE_TYPE.SPEED: 
                    ushort speedMax = getSpeedMaxValue(carSelectionIndex);
                    oldValue = getCurrentSpeedValue(carSelectionIndex);
                    newValue = getNewStatsValue(oldValue, percentage, speedMax);
                    break;
            }

            // Worked example: old value 92, limit 95. The new value is 95, so the increment is 3.
            // At the limit, old and new are equal, and 0 is returned. The int subtraction keeps a
            // smaller new value from wrapping around as a ushort.
            int addition = newValue - oldValue;
            const ushort zero = 0;
            return addition <= zero ?
                   zero :
                   (ushort)addition;
        }

        /// <summary>
        /// Upgrade certain type of stat for the currently selected car.
        /// </summary>
        /// <param name="requestUpgradeType"> Type of upgrade request into this function. </param>
        private void upgradeStats(UpgradeButton.UPGRADE_TYPE requestUpgradeType)
        {
            const ushort percentage = GameData.upgradePercentage;

            switch (requestUpgradeType) {
                 // Car speed:
                case UpgradeButton.UPGRADE_TYPE.SPEED:

                    // Checking upgrade bound.
                    ushort speedMax = getSpeedMaxValue(carSelectionIndex);
                    ushort speedCurrent = getCurrentSpeedValue(carSelectionIndex);
                    uint speedPrice = speedUpgradePrice;

                    // An upgrade is offered only while the current value differs from the limit. A
                    // value equal to the limit only logs a warning.
                    if (speedMax != speedCurrent) {
                        // Speed is not at limit, let us upgrade.
                        if (garageMerchant.upgradeTransaction((int)speedPrice)) {
                            AnalyticsHelper.GA_CustomEvent("garagebuy:upgrade:speed");
                            AudioObject.instance.playUpgradeSound();
                            // Success.
                            // Update speed here.
                            ushort newVal = getNewStatsValue(speedCurrent, percentage, speedMax);
                            // The stat is written to the sync slot only. garageCars picks it up on
                            // the next frame's synchronizeCarSpecs.
                            setUpgradedSpeedValue(carSelectionIndex, newVal);
                        }
                        else {
                            // When the transaction fails, the add-cash popup is opened with the
                            // full upgrade price and a Dia amount of 0.
                            garageMerchant.triggerAddCashPopUp((int)speedPrice, 0);
                            AudioObject.instance.playClickSound();
                            // Else, we did not have the money to pay for it.
                        }
                    }
                    else {

                        Debug.LogWarning("Speed upgrade has reached its limitations.");
                    }
                    break;

                // Car handling:
                case UpgradeButton.UPGRADE_TYPE.HANDLING:

                    // Checking upgrade bound.
                    ushort handlingMax = getHandlingMaxValue(carSelectionIndex);
                    ushort handlingCurrent = getCurrentHandlingValue(carSelectionIndex);
                    uint handlingPrice = handlingUpgradePrice;

                    // The limit check, purchase and write follow the same sequence as the speed
                    // upgrade.
                    if (handlingMax != handlingCurrent) {
                        // Handling is not at limit, let us upgrade.
                        if (garageMerchant.upgradeTransaction((int)handlingPrice)) {
                            AnalyticsHelper.GA_CustomEvent("garagebuy:upgrade:handling");
                            AudioObject.instance.playUpgradeSound();
                            // Success.
                            // Update handling here.
                            ushort newVal = getNewStatsValue(handlingCurrent, percentage, handlingMax);
                            setUpgradedHandlingValue(carSelectionIndex, newVal);
                        }
                        else {
                            garageMerchant.triggerAddCashPopUp((int)handlingPrice, 0);
                            AudioObject.instance.playClickSound();
                            // Else, we did not have the money to pay for it.
                        }
                    }
                    else {

                        Debug.LogWarning("Handling upgrade has reached its limitations.");
                    }
                    break;

                // Car braking:
                case UpgradeButton.UPGRADE_TYPE.BRAKING:

                    // Checking upgrade bound.
                    ushort brakingMax = getBrakingMaxValue(carSelectionIndex);
                    ushort brakingCurrent = getCurrentBrakingValue(carSelectionIndex);
                    uint brakingPrice = brakingUpgradePrice;

                    // The limit check, purchase and write follow the same sequence as the speed
                    // upgrade.
                    if (brakingMax != brakingCurrent) {
                        // Braking is not at limit, let us upgrade.
                        if (garageMerchant.upgradeTransaction((int)brakingPrice)) {
                            AnalyticsHelper.GA_CustomEvent("garagebuy:upgrade:brakes");
                            AudioObject.instance.playUpgradeSound();
                            // Success.
                            // Update braking here.
                            ushort newVal = getNewStatsValue(brakingCurrent, percentage, brakingMax);
                            setUpgradedBrakingValue(carSelectionIndex, newVal);
                        }
                        else {
                            garageMerchant.triggerAddCashPopUp((int)brakingPrice, 0);
                            AudioObject.instance.playClickSound();
                            // Else, we did not have the money to pay for it.
                        }
                    }
                    else {

                        Debug.LogWarning("Braking upgrade has reached its limitations.");
                    }
                    break;
            }
        }

        /// <summary>
        /// Calculate new stats value after upgrade live.
        /// </summary>
        /// <returns> Gets the upgraded live value. Fixes if the value fall outside limits. </returns>
        private ushort getNewStatsValue(ushort currentVal, ushort percentage, ushort maxValue)
        {
            float hundred = 100f;
            // The hundreds cancel, so the step equals percentage as a flat amount, not a
            // percentage of currentVal. With 5, a value of 60 becomes 65. With a limit of 95, a
            // value of 92 is clamped to 95.
            float upgradeRate = hundred * percentage / hundred;
            currentVal += (ushort)Mathf.RoundToInt(upgradeRate);
            // The clamp keeps the result at or below maxValue. A current value already above the
            // limit is pulled down to it.
            currentVal = (ushort)Mathf.Clamp(currentVal, 0, maxValue);
            return currentVal;
        }

        /// <summary>
        /// Get the maximum value for the car speed.
        /// </summary>
        /// <param name="carsIndex"> Selected car's index. </param>
        /// <returns> Maximum speed value. </returns>
        private ushort getSpeedMaxValue(byte carsIndex)
        {
            return garageCars[carsIndex].speedLimitVal;
        }

        /// <summary>
        /// Get the default value for the car speed.
        /// </summary>
        /// <param name="carsIndex"> Selected car's index. </param>
        /// <returns> Default speed value. </returns>
        private ushort getSpeedDefaultValue(byte carsIndex)
        {
            return garageCars[carsIndex].speedDefalutVal;
        }

        /// <summary>
        /// Get the Current value for the car speed.
        /// </summary>
        /// <param name="carsIndex"> Selected car's index. </param>
        /// <returns> Current speed value. </returns>
        private ushort getCurrentSpeedValue(byte carsIndex)
        {
            return garageCars[carsIndex].speed;
        }

        /// <summary>
        /// Set upgraded speed value.
        /// </summary>
        /// <param name="carsIndex"> Selected car's index. </param>
        /// <param name="value"> The value to be set. </param>
        private void setUpgradedSpeedValue(byte carsIndex, ushort value)
        {
            garageSync.writeSpeedToCarsSpecsSlot(carsIndex, value);
        }

        /// <summary>
        /// Get the maximum value for the car handling.
        /// </summary>
        /// <param name="carsIndex"> Selected car's index. </param>
        /// <returns> Maximum handling value. </returns>
        private ushort getHandlingMaxValue(byte carsIndex)
        {
            return garageCars[carsIndex].handlingLimitVal;
        }

        /// <summary>
        /// Get the default value for the car handling.
        /// </summary>
        /// <param name="carsIndex"> Selected car's index. </param>
        /// <returns> Default handling value. </returns>
        private ushort getHandlingDefaultValue(byte carsIndex)
        {
            return garageCars[carsIndex].handlingDefaultVal;
        }

        /// <summary>
        /// Get the Current value for the car handling.
        /// </summary>
        /// <param name="carsIndex"> Selected car's index. </param>
        /// <returns> Current handling value. </returns>
        private ushort getCurrentHandlingValue(byte carsIndex)
        {
            return garageCars[carsIndex].handling;
        }

        /// <summary>
        /// Set upgraded handling value.
        /// </summary>
        /// <param name="carsIndex"> Selected car's index. </param>
        /// <param name="value"> The value to be set. </param>
        private void setUpgradedHandlingValue(byte carsIndex, ushort value)
        {
            garageSync.writeHandlingToCarsSpecsSlot(carsIndex, value);
        }

        /// <summary>
        /// Get the maximum value for the car braking.
        /// </summary>
        /// <param name="carsIndex"> Selected car's index. </param>
        /// <returns> Maximum braking value. </returns>
        private ushort getBrakingMaxValue(byte carsIndex)
        {
            return garageCars[carsIndex].brakingLimitVal;
        }

        /// <summary>
        /// Get the default value for the car braking.
        /// </summary>
        /// <param name="carsIndex"> Selected car's index. </param>
        /// <returns> Default braking value. </returns>
        private ushort getBrakingDefaultValue(byte carsIndex)
        {
            return garageCars[carsIndex].brakingDefaultVal;
        }

        /// <summary>
        /// Get the Current value for the car braking.
        /// </summary>
        /// <param name="carsIndex"> Selected car's index. </param>
        /// <returns> Current braking value. </returns>
        private ushort getCurrentBrakingValue(byte carsIndex)
        {
            return garageCars[carsIndex].braking;
        }

        /// <summary>
        /// Set upgraded brking value.
        /// </summary>
        /// <param name="carsIndex"> Selected car's index. </param>
        /// <param name="value"> The value to be set. </param>
        private void setUpgradedBrakingValue(byte carsIndex, ushort value)
        {
            garageSync.writeBrakingToCarsSpecsSlot(carsIndex, value);
        }

        /// <summary>
        /// Get if the speed upgrade full reached.
        /// </summary>
        /// <param name="speedUpgradeFull"> Reference for the caller bool. </param>
        private void getSpeedUpgradeFull(ref bool speedUpgradeFull)
        {
            // This uses the cached interface fields, so the flag follows the throttled refresh,
            // not the live values in garageCars.
            if (speed == speedLimitVal) {
                speedUpgradeFull = true;
            } else {
                speedUpgradeFull = false;
            }
        }

        /// <summary>
        /// Get if the handling upgrade full reached.
        /// </summary>
        /// <param name="handlingUpgradeFull"> Reference for the caller bool. </param>
        private void getHandlingUpgradeFull(ref bool handlingUpgradeFull)
        {
            if (handling == handlingLimitVal) {
                handlingUpgradeFull = true;
            } else {
                handlingUpgradeFull = false;
            }
        }

        /// <summary>
        /// Get if the braking upgrade full reached.
        /// </summary>
        /// <param name="brakingUpgradeFull">Reference for the caller bool. </param>
        private void getBrakingUpgradeFull(ref bool brakingUpgradeFull)
        {
            if (braking == brakingLimitVal) {
                brakingUpgradeFull = true;
            } else {
                brakingUpgradeFull = false;
            }
        }

        #region Messaging Controls
        /// <summary>
        /// Event subscriber.
        /// </summary>
        public void subscribe()
        {
            // Subscriptions to spawner for Garage UI events:
            UiMaster.onCarSwitch += updateCarSelectionIndex;
            PaintButton.onPaintSelect += updatePaintSelectionIndex;
            WheelButton.onWheelSelect += updateWheelsSelectionIndex;
            
            UpgradeButton.onUpgradeSelect += receiveUpgradeRequest;

            // Subscriptions for resetting selections after Garage UI events:
            PaintPanel.onEnable += resetSelections;
            WheelPanelNew.onEnable += resetSelections;

            UpgradePanelNew.onEnable += resetSelections;
        }

        /// <summary>
        /// Unsubscriber for the event system.
        /// </summary>
        public void unsubscribe()
        {
            // Subscriptions to spawner for Garage UI events:
            UiMaster.onCarSwitch -= updateCarSelectionIndex;
            PaintButton.onPaintSelect -= updatePaintSelectionIndex;
            WheelButton.onWheelSelect -= updateWheelsSelectionIndex;

            UpgradeButton.onUpgradeSelect -= receiveUpgradeRequest;

            // Subscriptions for resetting selections after Garage UI events:
            PaintPanel.onEnable -= resetSelections;
            WheelPanelNew.onEnable -= resetSelections;

            UpgradePanelNew.onEnable -= resetSelections;
        }
        #endregion Messaging Controls

        /// <summary>
        /// Singleton instantiate.
        /// </summary>
        public void singleton()
        {
            // Only the first instance is kept. A later one destroys its whole GameObject at once,
            // before its own OnEnable and Start can run.
            if (instance != null) {
                // DestroyImmediate removes the duplicate within this Awake, so it never subscribes
                // to events or spawns cars.
                DestroyImmediate(gameObject);
                return;
            } 

            instance = this;
        }
    }
}
