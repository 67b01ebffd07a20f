/*
 * Reads and writes the car, wheel and paint slot data held by CarsResourcesContainer, addressed by
 * slot index. The synchronize methods hand a slot's specs and price back through ref parameters.
 * The unlock and write methods change the slot in place, and the updateVehicleCreator methods
 * record the chosen resource names and stats on the container's vehicleCreator. Indices are not
 * range-checked, so an index past an array's end throws.
 */
using Assets.Source.DataControl.CarsData.Components;
using Assets.Source.DataControl.VehiclesData;
using UnityEngine;

namespace Assets.Source.GarageSystem {

    public class GarageSynchronizer {

        private CarDataSlot[] carsSlotObjects = new CarDataSlot[0];
        private WheelDataSlot[] wheelSlotObjects = new WheelDataSlot[0];
        private PaintDataSlot[] paintSlotObjects = new PaintDataSlot[0];

        public GarageSynchronizer() {
            carsSlotObjects = CarsResourcesContainer.instance.carsDataSlots;
            wheelSlotObjects = CarsResourcesContainer.instance.wheelsDataSlots;
            paintSlotObjects = CarsResourcesContainer.instance.paintDataSlots;
        }

        // ########## CREATION SECTION

        public void synchronizeCarSpecs(byte carIndex, ref CarSpecifications specs, ref PermanentCarData data) {
            // specs is rebuilt with new from the slot's four values, so reassigning the caller's
            // variable never replaces the slot's object; data receives the slot's carData
            // directly.
            ushort speed = carsSlotObjects[carIndex].carSpecs.speed;
            ushort handling = carsSlotObjects[carIndex].carSpecs.handling;
            ushort braking = carsSlotObjects[carIndex].carSpecs.braking;
            bool isUnlocked = carsSlotObjects[carIndex].carSpecs.isUnlocked;
            data = carsSlotObjects[carIndex].carData;
            specs = new CarSpecifications(speed, handling, braking, isUnlocked);
        }

        public void synchronizeWheels(byte wheelsIndex, ref WheelSpecifications specs, ref uint price) {
            bool isUnlocked = wheelSlotObjects[wheelsIndex].wheelSpecs.isUnlocked;
            // The price comes from the slot itself, not from its specs.
            price = wheelSlotObjects[wheelsIndex].wheelprice;
            specs = new WheelSpecifications(isUnlocked);
        }

        public void synchronizePaints(byte paintsIndex, ref PaintSpecifications specs, ref uint price) {
            bool isUnlocked = paintSlotObjects[paintsIndex].paintSpecs.isUnlocked;
            price = paintSlotObjects[paintsIndex].paintprice;
            specs = new PaintSpecifications(isUnlocked);
        }

        public void updateVehicleCreatorBodyResource(GameObject body) {
            // Only the object's name is stored, which works because GarageSpawner names each
            // instance after its prefab.
            CarsResourcesContainer.instance.vehicleCreator.bodyResourceName = body.name;
        }

        public void updateVehicleCreatorWheelResource(GameObject wheel ) {
            CarsResourcesContainer.instance.vehicleCreator.wheelResourceName = wheel.name;
        }

        public void updateVehicleCreatorPaintResource(GameObject paint) {
            CarsResourcesContainer.instance.vehicleCreator.paintResourceName = paint.name;
        }

        public void updateVehicleCreatorSpecsResources(ushort speed, ushort handling, ushort braking) {
            CarsResourcesContainer.instance.vehicleCreator.speed = speed;
            CarsResourcesContainer.instance.vehicleCreator.handling = handling;
            CarsResourcesContainer.instance.vehicleCreator.braking = braking;
        }

        /// <summary>
        /// Sets the same flag that GarageMerchant.tryUnlockItem sets after a purchase.
        /// </summary>
        public void unlockCar(byte carIndex) {
            carsSlotObjects[carIndex].carSpecs.isUnlocked = true;
        }

        public void unlockWheel(byte wheelsIndex) {
            wheelSlotObjects[wheelsIndex].wheelSpecs.isUnlocked = true;
        }

        public void unlockPaint(byte paintsIndex) {
            paintSlotObjects[paintsIndex].paintSpecs.isUnlocked = true;
        }

        // ########## TUNNING SECTION

        public void writeSpeedToCarsSpecsSlot(byte carIndex, ushort value) {
            // The stored value is what later becomes the current value in GarageMerchant's upgrade
            // pricing, so each write raises the price of the next step.
            carsSlotObjects[carIndex].carSpecs.speed = value;
        }

        public void writeHandlingToCarsSpecsSlot(byte carIndex, ushort value) {
            carsSlotObjects[carIndex].carSpecs.handling = value;
        }

        public void writeBrakingToCarsSpecsSlot(byte carIndex, ushort value) {
            carsSlotObjects[carIndex].carSpecs.braking = value;
        }

    }

}
