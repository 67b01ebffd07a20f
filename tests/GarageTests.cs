/*
 * Plays the garage through GameRun command scripts. tap presses the named object, and
 * PaintSlotButton 2 picks a numbered one. wait moves the game clock on by the given seconds, swipe
 * drags the view, and show returns the visible interface as text along with status lines for money
 * and the current car. A new profile holds 250 cash and 3 diamonds, so each expected balance is
 * 250 plus the cash the test adds, minus what it spent. GarageMaster.instance and
 * CarsResourcesContainer.instance are the live objects behind what is shown.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Assets.Source.DataControl.Profile;
using Assets.Source.DataControl.VehiclesData;
using Assets.Source.GarageSystem;
using Assets.Source.UI.Master;
using UnityEngine;
using Xunit;

namespace Tests {
    public class GarageTests {
        // A first start of the program, past the splash, with this much more money than it gives.
        internal static GameRun Garage(int cash = 0, int diamonds = 0, string dataDir = null) {
            UiMaster.showTouchSplash = true;
            // The money is added after the run is built and before the splash is tapped. Passing
            // an earlier run's dataDir starts on that run's saved data, as the restart test does.
            GameRun run = GameRun.InGarage(dataDir);
            ProfileDataContainer.instance.addUserCash(cash);
            ProfileDataContainer.instance.addUserDiamonds(diamonds);
            run.Do("tap TapToStart\nwait 1");
            return run;
        }

        /// <summary>
        /// Counts regex matches, used here to count lock icons left on slot buttons.
        /// </summary>
        static int Count(string text, string pattern) => Regex.Matches(text, pattern).Count;
        static GarageMaster G => GarageMaster.instance;

        [Fact]
        public void BrowsingShowsEachCarsSpecsPriceAndArrows() {
            using GameRun run = Garage();
            // The first car, the Hatchback, is already owned, so it shows PLAY and has no arrow
            // back.
            string first = run.Do("show");
            Assert.Contains("SpeedBar/Value: 60", first);
            Assert.Contains("SpeedBar/Marker: 0.9 of 1", first);
            Assert.Contains("TopSpeed: 198", first);
            Assert.Contains("Play/Label: PLAY", first);
            Assert.DoesNotContain("PrevCar", first);

            // A locked car swaps Play for a buy button with its price and hides the navigation
            // panel.
            string sedan = run.Do("tap NextCar\nwait 1\nshow");
            Assert.Contains("SpeedBar/Value: 70", sedan);
            Assert.Contains("TopSpeed: 242", sedan);
            Assert.Contains("BuyCar/Price: 5000", sedan);
            Assert.Contains("BuyCar/CashIcon: [Cash]", sedan);
            Assert.DoesNotContain("Play/Label", sedan);
            Assert.DoesNotContain("NavigationPanel", sedan);

            // The third car is priced in diamonds. The last car costs both cash and diamonds and
            // has no NextCar arrow.
            Assert.Contains("BuyCar/DiamondIcon: [Diamond]", run.Do("tap NextCar\nwait 1\nshow"));
            string last = run.Do("tap NextCar\nwait 1\nshow");
            Assert.Contains("BuyCar/PriceCash: 20000", last);
            Assert.Contains("BuyCar/PriceDiamonds: 20", last);
            Assert.Contains("CashAndDiamondIcon: [CashAndDiamond]", last);
            Assert.DoesNotContain("NextCar", last);
            Assert.Contains("car Supercar", last);

            Assert.Contains("car Coupe", run.Do("tap PrevCar\nwait 1\nshow"));
            // A 100-unit swipe to the right must raise the camera's target azimuth by more than
            // 30. exceptionCount stays at 0 if nothing threw during the run.
            OrbitalCamera camera = Object.FindObjectOfType<OrbitalCamera>();
            float azimuth = camera.desiredAzi;
            run.Do("swipe 100 0");
            Assert.True(camera.desiredAzi > azimuth + 30);
            Assert.Equal(0, EngineHost.exceptionCount);
        }

        [Fact]
        public void BuyingACarTakesItsPriceAndUnlocksIt() {
            using GameRun run = Garage(cash: 5000);
            // 250 + 5000 - 5000 leaves 250 after the Sedan is bought.
            string shown = run.Do("tap NextCar\nwait 1\ntap BuyCar\nwait 1\nshow");
            Assert.Contains("cash 250, diamonds 3", shown);
            Assert.Contains("Play/Label: PLAY", shown);
            Assert.True(CarsResourcesContainer.instance.carsDataSlots[1].carSpecs.isUnlocked);
        }

        [Fact]
        public void ARefusedPurchaseTakesNothingAndOffersTheStore() {
            using GameRun run = Garage(cash: 20000);
            // The Supercar costs 20000 cash and 20 diamonds. With 20250 cash but only 3 diamonds
            // the player is 17 diamonds short, so nothing is taken and the car stays locked.
            string shown = run.Do("tap NextCar\nwait 1\ntap NextCar\nwait 1\ntap NextCar\nwait 1\ntap BuyCar\nwait 1\nshow");
            Assert.Contains("PopUpAddCash/Message: You need <size=25><color=red>17</color></size> more diamonds.", shown);
            Assert.Contains("cash 20250, diamonds 3", shown);
            Assert.False(CarsResourcesContainer.instance.carsDataSlots[3].carSpecs.isUnlocked);

            // Cancel closes the popup without opening the store, and Confirm opens the store.
            shown = run.Do("tap Cancel\nwait 1\nshow");
            Assert.DoesNotContain("PopUpAddCash", shown);
            Assert.DoesNotContain("StorePanel", shown);
            shown = run.Do("tap BuyCar\nwait 1\ntap Confirm\nwait 1\nshow");
            Assert.DoesNotContain("PopUpAddCash", shown);
            Assert.Contains("StorePanel/BuySmallCash", shown);
        }

        [Fact]
        public void PaintsAreShownLockedChosenAndBought() {
            using GameRun run = Garage(cash: 500);
            // All three paint slots start locked. Tapping slot 2 paints the car red before it is
            // bought, and slot 2 maps to paintDataSlots[1].
            string shown = run.Do("tap PaintTab\nwait 1\nshow");
            Assert.Equal(3, Count(shown, "PaintSlotButton/Lock"));
            shown = run.Do("tap PaintSlotButton 2\nwait 1\nshow");
            Assert.Contains("car Hatchback, SteelWheels, RedPaint", shown);
            Assert.Equal(Color.red, G.garageCars[0].getPaint());
            Assert.Contains("Buy/UnlockPrice: 500", shown);

            // 250 + 500 - 500 leaves 250, and one lock fewer remains.
            shown = run.Do("tap Buy\nwait 1\nshow");
            Assert.Contains("cash 250, diamonds 3", shown);
            Assert.Equal(2, Count(shown, "PaintSlotButton/Lock"));
            Assert.Contains("Play/Label: PLAY", shown);
            Assert.True(CarsResourcesContainer.instance.paintDataSlots[1].paintSpecs.isUnlocked);
        }

        [Fact]
        public void WheelsAreShownLockedFittedAndBought() {
            // The car wears a bought red paint, whose price must not stand on the wheels' buy button.
            using GameRun run = Garage(cash: 2000);
            // 250 + 2000 - 500 for the red paint leaves 1750, and the 1500 wheels then leave 250.
            // Wheel1 maps to wheelsRR[1], so index 0 is hidden once it is fitted.
            run.Do("tap PaintTab\nwait 1\ntap PaintSlotButton 2\nwait 1\ntap Buy\nwait 1");
            string shown = run.Do("tap WheelTab\nwait 1\ntap Wheel1\nwait 1\nshow");
            Assert.Contains("Wheel1/Lock: [Lock]", shown);
            Assert.Contains("car Hatchback, SportWheels, RedPaint", shown);
            Assert.True(G.garageCars[0].wheelsRR[1].activeSelf && !G.garageCars[0].wheelsRR[0].activeSelf);
            Assert.Contains("Buy/UnlockPrice: 1500", shown);

            shown = run.Do("tap Buy\nwait 1\nshow");
            Assert.Contains("cash 250, diamonds 3", shown);
            Assert.DoesNotContain("Wheel1/Lock", shown);
            Assert.Contains("Wheel2/Lock", shown);

            // A wheel pack or paint past the lists goes back to the first, and the garage goes on.
            G.DoWheelSelect(3);
            G.DoPaintSelect(4);
            Assert.Contains("car Hatchback, SteelWheels, WhitePaint", run.Do("wait 1\nshow"));
        }

        [Fact]
        public void UpgradesTakeCashRaiseTheStatAndCostMoreEachLevel() {
            using GameRun run = Garage(cash: 1750);
            // 250 + 1750 = 2000. The first speed step costs 500 and adds 5 (60 to 65), and the
            // price then rises to 1000.
            string shown = run.Do("tap UpgradeTab\nwait 1\nshow");
            Assert.Contains("UpgradeSpeed/Price: 500", shown);
            Assert.Contains("UpgradeSpeed/Increment: 5", shown);
            shown = run.Do("tap UpgradeSpeed\nwait 1\nshow");
            Assert.Contains("cash 1500, diamonds 3", shown);
            Assert.Contains("SpeedBar/Value: 65", shown);
            Assert.Contains("UpgradeSpeed/Price: 1000", shown);
            Assert.Contains("speed 65, handling 40", shown);

            // 1500 - 1000 for the second speed step - 500 for the first handling step leaves 0.
            // Braking then asks 500 more than the player has, and the stats do not change.
            shown = run.Do("tap UpgradeSpeed\nwait 1\ntap UpgradeHandling\nwait 1\nshow");
            Assert.Contains("cash 0, diamonds 3", shown);
            Assert.Contains("UpgradeHandling/Price: 1000", shown);
            shown = run.Do("tap UpgradeBraking\nwait 1\nshow");
            Assert.Contains("PopUpAddCash/Message: You need <size=25><color=red>500</color></size> more cash.", shown);
            Assert.Contains("speed 70, handling 45, braking 40", shown);
        }

        [Fact]
        public void AStatStopsAtItsLimitWithMax() {
            // 500 + 1000 + ... + 3000 takes the Hatchback's speed from 60 to its limit of 90.
            using GameRun run = Garage(cash: 10500 - 250);
            string shown = run.Do("tap UpgradeTab\nwait 1" + string.Concat(Enumerable.Repeat("\ntap UpgradeSpeed\nwait 0.2", 7)) + "\nshow");
            Assert.Contains("SpeedBar/Value: 90", shown);
            Assert.Contains("UpgradeSpeed/Price: MAX", shown);
            Assert.Contains("UpgradeSpeed/Increment: 0", shown);
            Assert.Contains("cash 0, diamonds 3", shown);
            Assert.DoesNotContain("PopUpAddCash", shown);
        }

        [Fact]
        public void ALockedPaintOrWheelIsDroppedWhenAPanelOpens() {
            using GameRun run = Garage();
            // The locked paint from slot 3 is already gone once the wheel tab opens. The locked
            // Wheel2 pack stays until the upgrade tab opens.
            run.Do("tap PaintTab\nwait 1\ntap PaintSlotButton 3\nwait 1\ntap WheelTab\nwait 1\ntap Wheel2\nwait 1");
            Assert.Contains("car Hatchback, RacingWheels, WhitePaint", run.Do("show"));
            Assert.Contains("car Hatchback, SteelWheels, WhitePaint", run.Do("tap UpgradeTab\nwait 1\nshow"));
        }

        [Fact]
        public void PurchasesUpgradesAndTheChosenCarSurviveARestart() {
            using GameRun first = Garage(cash: 5250);
            first.Do("tap NextCar\nwait 1\ntap BuyCar\nwait 1\ntap UpgradeTab\nwait 1\ntap UpgradeBraking\nwait 1");
            first.Quit();

            using GameRun second = Garage(dataDir: first.dataDir);
            string shown = second.Do("show");
            Assert.Contains("cash 0, diamonds 3", shown);
            Assert.Contains("car Sedan, SteelWheels, WhitePaint, speed 70, handling 50, braking 55", shown);
            Assert.Contains("Play/Label: PLAY", shown);
        }
    }
}
