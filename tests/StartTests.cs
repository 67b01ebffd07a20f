/*
 * Drives the game through newline-separated GameRun command scripts and checks both the text each
 * script returns and the singletons it leaves behind. The tests cover a first start that resets
 * the data and loads the garage, ads staying off when a stored preference says so, progress
 * surviving a restart that reuses the same data directory, and commands that cannot run reporting
 * why.
 */
using System.IO;
using System.Linq;
using Assets.Source.DataControl.VehiclesData;
using UnityEngine;
using Xunit;

namespace Tests {
    public class StartTests {
        [Fact]
        public void FirstStartResetsTheDataAndTheLoadingBarLeadsToTheGarage() {
            using GameRun run = new GameRun();
            string early = run.Do("wait 1\nshow");
            Assert.Contains("[scene start]", early);
            // The pattern accepts only 1% to 99%, so both 0% and 100% fail this check.
            Assert.Matches(@"Canvas/LoadingScreen/ProgressLabel: [1-9][0-9]?%", early);
            string later = run.Do("wait 7\nshow");
            Assert.Contains("[scene garage]", later);
            Assert.Contains("cash 250, diamonds 3", later);
            Assert.True(File.Exists(Path.Combine(run.dataDir, "CarsData.dat")));
            var cars = CarsResourcesContainer.instance;
            // After a fresh start only the first of the four cars is unlocked.
            Assert.Equal(new[] { true, false, false, false }, cars.carsDataSlots.Select(c => c.carSpecs.isUnlocked));
            Assert.True(cars.wheelsDataSlots[0].wheelSpecs.isUnlocked && !cars.wheelsDataSlots[1].wheelSpecs.isUnlocked);
            Assert.True(cars.paintDataSlots[0].paintSpecs.isUnlocked && !cars.paintDataSlots[1].paintSpecs.isUnlocked);
        }

        [Fact]
        public void StoredAdsOffShowNoBanner() {
            using GameRun first = new GameRun();
            PlayerPrefs.SetInt("adsdisabled", 1);
            first.Quit();
            // Clearing the flag first means the check below reflects only the second run.
            Adunion4Unity.Instance.bannerLoaded = false;
            using GameRun run = new GameRun(first.dataDir);
            run.Do("wait 1");
            Assert.False(AdManager.isAdsEnabled);
            Assert.False(Adunion4Unity.Instance.bannerLoaded);
            // Turns ads back on because the value is static and shared with the other tests.
            AdManager.isAdsEnabled = true;
        }

        [Fact]
        public void ProgressIsKeptAcrossARestart() {
            Assets.Source.UI.Master.UiMaster.showTouchSplash = true;
            using GameRun first = GameRun.InGarage();
            Assert.Contains("cash 450, diamonds 4", first.Do("tap TapToStart\nwait 1\ntap OpenFreeRewards\nwait 1\ntap FreeClick\nwait 1\nshow"));
            first.Quit();

            using GameRun second = GameRun.InGarage(first.dataDir);
            Assert.Contains("cash 450, diamonds 4", second.Do("show"));
        }

        [Fact]
        public void CommandsReportWhatTheyCannotDo() {
            using GameRun run = GameRun.InGarage();
            Assert.Contains("unknown command: fly", run.Do("fly"));
            Assert.Contains("no active object named Nowhere", run.Do("tap Nowhere"));
            run.Do("tilt 0.5");
            Assert.Equal(0.5f, Input.acceleration.x);
        }
    }
}
