/*
 * Takes a snapshot of the player-changeable parts of the car, wheel and paint slots so it can be
 * written to and read back from a binary file. The constructor copies each slot's specification
 * struct into a private array, clamping car stats into their ranges, and keeps a reference to the
 * vehicle creator. After deserialization, the recreate methods copy these arrays back into live
 * slot arrays by index. Slot order in the scene therefore has to match the order at save time.
 * Names, prices and slot objects are not part of the snapshot.
 */
using System;

using Assets.Source.DataControl.CarsData;
using Assets.Source.DataControl.CarsData.Components;
using Assets.Source.Vehicles.Components;
using Assets.Source.GarageSystem.Components;
using TrafficRacerUtility;

namespace Assets.Source.DataControl.Components {
    [Serializable]
    public class CarsDataObject {
        /// <summary>
        /// The only object reference kept; CarsResourcesContainer takes it back as its vehicle
        /// creator after a load.
        /// </summary>
        public VehicleCreatorModule vehicleCreationModule;
        /// <summary>
        /// These are arrays of structs, so later edits to the slots do not reach this snapshot
        /// until a new one is built.
        /// </summary>
        private CarSpecifications[] carsSpecifications;
        private WheelSpecifications[] wheelsSpecifications;
        private PaintSpecifications[] paintsSpecification;

        /// <summary>
        /// All three slot arrays must be non-null, since each create method reads Length before
        /// looping.
        /// </summary>
        public CarsDataObject(CarDataSlot[] carsDataSlots, WheelDataSlot[] wheelsDataSlots, PaintDataSlot[] paintsDataSlots, VehicleCreatorModule vehicleCreationModule) {
            carsSpecifications      = createCarsSpecifications(carsDataSlots);
            wheelsSpecifications    = createWheelsSpecifications(wheelsDataSlots);
            paintsSpecification     = createPaintsSpecifications(paintsDataSlots);
            this.vehicleCreationModule = vehicleCreationModule;
        }

        //cars data specification
        private CarSpecifications[] createCarsSpecifications(CarDataSlot[] carsDataSlots) {
            int carDataSlotsCount       = carsDataSlots.Length;
            var carsSpecificationsArr  = new CarSpecifications[carDataSlotsCount];

            // Slot i's current stats go through the clamping constructor with the bounds from its
            // carData, so a speed above speedLimitVal is stored as the limit.
            for (int i = 0; i < carDataSlotsCount; i++) {
                //calculate car specifications according to default values and current values
                carsSpecificationsArr[i] = new CarSpecifications(
                    carsDataSlots[i].carData.speedDefaultVal,
                    carsDataSlots[i].carData.speedLimitVal,
                    carsDataSlots[i].carSpecs.speed,
                    carsDataSlots[i].carData.handlingDefaultVal,
                    carsDataSlots[i].carData.handlingLimitVal,
                    carsDataSlots[i].carSpecs.handling,
                    carsDataSlots[i].carData.brakingDefaultVal,
                    carsDataSlots[i].carData.brakingLimitVal,
                    carsDataSlots[i].carSpecs.braking,
                    carsDataSlots[i].carSpecs.isUnlocked,
                    carsDataSlots[i].carData.price,
                    carsDataSlots[i].carData.diaprice
                    );
            }
            return carsSpecificationsArr;
        }

        /// <summary>
        /// Copies one saved spec per entry into the slot at the same index. The array itself is
        /// never replaced, so the ref only lets callers pass their field. Slots are classes, so the
        /// caller's slot objects change in place.
        /// </summary>
        public void recreateCarsDataSlots(ref CarDataSlot[] carsDataSlotsRef) {
            //bind changes to car data slots
            for (byte i = 0; i < carsSpecifications.Length; i++) {
                carsDataSlotsRef[i].carSpecs = carsSpecifications[i];
            }
        }

        //wheels data specification
        private WheelSpecifications[] createWheelsSpecifications(WheelDataSlot[] wheelsDataSlots) {
            int wheelDataSlotsCount          = wheelsDataSlots.Length;
            var wheelsSpecificationsArr      = new WheelSpecifications[wheelDataSlotsCount];

            //create bool map of wheels specs
            for (int i = 0; i < wheelDataSlotsCount; i++) {
                wheelsSpecificationsArr[i] = new WheelSpecifications(
                    wheelsDataSlots[i].wheelSpecs.isUnlocked
                    );
            }
            return wheelsSpecificationsArr;
        }

        /// <summary>
        /// Walks the slots both the scene and the save hold; wheels added since keep their state.
        /// </summary>
        public void recreateWheelsDataSlots(ref WheelDataSlot[] wheelsDataSlotsRef) {
            // Bounded by the shorter array: with 5 slots in the scene and 3 saved, slots 3 and 4
            // keep whatever state they already have.
            for (byte i = 0; i < wheelsDataSlotsRef.Length && i < wheelsSpecifications.Length; i++) {
                wheelsDataSlotsRef[i].wheelSpecs = wheelsSpecifications[i];
            }
        }

        //paints data specification
        private PaintSpecifications[] createPaintsSpecifications(PaintDataSlot[] paintsDataSlots) {
            int paintDataSlotsCount         = paintsDataSlots.Length;
            var paintsSpecificationsArr     = new PaintSpecifications[paintDataSlotsCount];

            for(int i = 0; i < paintDataSlotsCount; i++) {
                paintsSpecificationsArr[i] = new PaintSpecifications(
                    paintsDataSlots[i].paintSpecs.isUnlocked
                    );
            }
            return paintsSpecificationsArr;
        }

        /// <summary>
        /// Walks the slots both the scene and the save hold, as the wheels do.
        /// </summary>
        public void recreatePaintsDataSlots(ref PaintDataSlot[] paintsDataSlotsRef) {
            // This uses the same bound as the wheels, so any saved entries beyond the scene's
            // paint count are never read.
            for(byte i = 0; i < paintsDataSlotsRef.Length && i < paintsSpecification.Length; i++) {
                paintsDataSlotsRef[i].paintSpecs = paintsSpecification[i];
            }
        }
    }
}
