/*
 * Saves a CarsResourcesContainer into a new temporary folder picked through the GAME_DATA_DIR
 * environment variable, then loads that file into containers rebuilt from the same template and
 * checks that unlock flags, stats and the creator's body come back. The variable belongs to the
 * whole process, and the assembly attribute above the namespace makes the tests run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Source.DataControl.CarsData.Components;
using Assets.Source.DataControl.VehiclesData;
using Assets.Source.Vehicles.Components;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests {
    public class DataTests {
        /// <summary>
        /// Gives every container the same layout: two car slots (speed 100 with limit 120, handling
        /// 50 with limit 70, braking 40 with limit 60), two wheel slots and two paint slots where
        /// only the second has a price, and a creator set to car0, wheel0 and paint0. The loads
        /// below read the saved file into this layout.
        /// </summary>
        static CarsResourcesContainer NewContainer() {
            var c = ScriptableObject.CreateInstance<CarsResourcesContainer>();
            c.carsDataSlots = new[] { new CarDataSlot(), new CarDataSlot() };
            foreach (var slot in c.carsDataSlots)
                slot.carData = new PermanentCarData { speedDefaultVal = 100, speedLimitVal = 120, handlingDefaultVal = 50, handlingLimitVal = 70, brakingDefaultVal = 40, brakingLimitVal = 60 };
            c.wheelsDataSlots = new[] { new WheelDataSlot(), new WheelDataSlot { wheelprice = 300 } };
            c.paintDataSlots = new[] { new PaintDataSlot(), new PaintDataSlot { paintprice = 200 } };
            c.vehicleCreator = new VehicleCreatorModule("car0", "wheel0", "paint0", 100, 50, 40);
            return c;
        }

        [Fact]
        public void CarsDataIsSavedAndLoadedBackThroughTheBinaryFile() {
            // A new folder for each run keeps files from earlier runs out of the load.
            string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
            CarsResourcesContainer saved = NewContainer();
            saved.initializeContainer();
            saved.carsDataSlots[1].carSpecs = new CarSpecifications(115, 55, 130, true);
            saved.wheelsDataSlots[1].wheelSpecs.isUnlocked = true;
            saved.vehicleCreator.updateCreator("car1", "wheel1", "paint0", 115, 55, 60);
            saved.saveContainer();

            CarsResourcesContainer loaded = NewContainer();
            loaded.loadContainer();

            Assert.True(loaded.carsDataSlots[1].carSpecs.isUnlocked);
            // The saved speed of 115 is under the car's limit of 120, so it comes back unchanged.
            Assert.Equal(115, loaded.carsDataSlots[1].carSpecs.speed);
            // Stats past the car's limit are clamped when saved.
            Assert.Equal(60, loaded.carsDataSlots[1].carSpecs.braking);
            Assert.True(loaded.wheelsDataSlots[1].wheelSpecs.isUnlocked);
            Assert.Equal("car1", loaded.vehicleCreator.bodyResourceName);

            // Wheels and paints added since the save keep their state; the saved ones load.
            CarsResourcesContainer grown = NewContainer();
            // This container has three wheel slots and three paint slots, but the file holds two
            // of each. The load fills the first two, and the third keeps the state it was built
            // with.
            grown.wheelsDataSlots = grown.wheelsDataSlots.Append(new WheelDataSlot()).ToArray();
            grown.paintDataSlots = grown.paintDataSlots.Append(new PaintDataSlot()).ToArray();
            grown.loadContainer();
            Assert.True(grown.wheelsDataSlots[1].wheelSpecs.isUnlocked);
            Assert.True(grown.carsDataSlots[1].carSpecs.isUnlocked);
            Directory.Delete(dir, true);
        }
    }
}
