/*
 * Plays the main menu through GameRun scripts: play setup, settings, daily and free rewards, the
 * store and starter pack, rating prompts, the back key and the daily reminder. Several tests call
 * Quit and start a new run on the same dataDir to prove that state was saved, and some put saved
 * preferences in place before the menu comes up. Static flags such as AddCashPanel.starteroffered
 * and Store.PayForTests persist between runs in one process, so the tests reset or restore them.
 * Balances are read from the status line and start at 250 cash and 3 diamonds.
 */
using System;
using System.IO;
using System.Linq;
using Assets.Source.Audio.Components;
using Assets.Source.DataControl.GameData;
using Assets.Source.DataControl.Profile;
using Assets.Source.DataControl.SettingsData;
using Assets.Source.DataControl.VehiclesData;
using Assets.Source.UI;
using Assets.Source.UI.Master;
using Heyzap;
using Prime31;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests {
    public class MenuTests {
        // A start of the program that returns to the garage panel, as a fresh process would, with
        // the saved preferences set first.
        static GameRun Menu(Action before = null, string dataDir = null) {
            UiMaster.showTouchSplash = false;
            AddCashPanel.starteroffered = false;
            GameRun run = new GameRun(dataDir);
            before?.Invoke();
            run.Do("wait 8");
            return run;
        }

        /// <summary>
        /// ToBinary keeps the DateTime's kind, so a local time stored this way can be read back
        /// with DateTime.FromBinary.
        /// </summary>
        static string Stamp(DateTime time) => time.ToBinary().ToString();

        // What the commands printed on the console (where the game logs and opened addresses go).
        static string Printed(GameRun run, string commands) {
            // The console is restored in finally, so a failing command does not leave later output
            // captured.
            TextWriter was = Console.Out;
            StringWriter printed = new StringWriter();
            Console.SetOut(printed);
            try { run.Do(commands); } finally { Console.SetOut(was); }
            return printed.ToString();
        }

        [Fact]
        public void PlayChoosesModeAndWorldThenLoadsTheRace() {
            using GameRun run = Menu();
            // The two-way best score is set on the live profile before the panel opens. The panel
            // shows it, and the one-way best stays 0.
            ProfileDataContainer.instance.setHighestScoreTwoWays(3100);
            string shown = run.Do("tap Play\nwait 1\nshow");
            Assert.Contains("GameTypePanel/BestOneWay: 0", shown);
            Assert.Contains("GameTypePanel/BestTwoWays: 3100", shown);
            shown = run.Do("tap TwoWays\nwait 1\nshow");
            Assert.DoesNotContain("GameTypePanel", shown);
            Assert.Contains("LocationPanel/WorldB", shown);
            shown = run.Do("tap WorldB\nwait 1\nshow");
            Assert.Matches(@"LoadingScreen/ProgressLabel: \d+%", shown);
            // Five more seconds let the loading screen finish, and the race scene keeps the chosen
            // mode and world in GameDataContainer.
            Assert.Contains("[scene race]", run.Do("wait 5"));
            Assert.Equal(GameDataContainer.GAME_TYPE.TWO_WAYS, GameDataContainer.instance.gameType);
            Assert.Equal(GameDataContainer.WORLD_TYPE.WORLD_B, GameDataContainer.instance.worldType);
        }

        [Fact]
        public void SettingsChangeVolumeQualityAndControlsAndAreSaved() {
            using GameRun run = Menu();
            string shown = run.Do("tap OpenSettings\nwait 1\nshow");
            Assert.Contains("SoundVolume: 0.5 of 1", shown);
            Assert.Contains("QualityLow: [x]", shown);
            // Six SoundUp taps start from 0.5 and run past the top, so the volume stays at 1. One
            // MusicDown takes music to 0.4, which the menu's AudioSource follows.
            shown = run.Do(string.Concat(Enumerable.Repeat("tap SoundUp\n", 6)) + "tap MusicDown\nshow");
            Assert.Contains("SoundVolume: 1 of 1", shown);
            Assert.Contains("MusicVolume: 0.4 of 1", shown);
            Assert.Equal(1, SettingsDataContainer.instance.soundEffectsVolume, 4);
            Assert.Equal(0.4f, UnityEngine.Object.FindObjectOfType<AudioPlayer>().GetComponent<AudioSource>().volume, 4);

            // A quality change shows ApplyingChanges until about half a second passes. Medium then
            // reads back as quality level 2.
            shown = run.Do("tap QualityMedium\nshow");
            Assert.Contains("ApplyingChanges", shown);
            Assert.Contains("QualityMedium: [x]", shown);
            Assert.Contains("QualityLow: [ ]", shown);
            shown = run.Do("wait 0.5\ntap ControlTilt\nshow");
            Assert.DoesNotContain("ApplyingChanges", shown);
            Assert.Equal(2, QualitySettings.GetQualityLevel());
            Assert.Equal(SettingsDataContainer.INPUT_TYPE.TILT, SettingsDataContainer.instance.inputType);
            run.Quit();

            using GameRun again = Menu(dataDir: run.dataDir);
            shown = again.Do("tap OpenSettings\nwait 1\nshow");
            Assert.Contains("SoundVolume: 1 of 1", shown);
            Assert.Contains("QualityMedium: [x]", shown);
            Assert.Contains("ControlTilt: [x]", shown);
            Assert.Contains("ControlButtons: [ ]", shown);
        }

        [Fact]
        public void TheDailyRewardIsClaimedOnceADay() {
            using GameRun run = Menu();
            string shown = run.Do("show");
            // A new profile is on day 1, worth 200 cash, and day 7 pays 10.
            Assert.Contains("Day1/Claimable/Amount: 200", shown);
            Assert.Contains("Day7/Later/Amount: 10", shown);
            shown = run.Do("tap Claim\nwait 1\nshow");
            Assert.Contains("DailyClaimPopup/Amount: +$200", shown);
            Assert.Contains("DailyClaimPopup/CashIcon: [Cash]", shown);
            Assert.DoesNotContain("DailyRewards/", shown);
            // 250 + 200 = 450, and the rewards panel closes after the claim.
            Assert.Contains("cash 450, diamonds 3", shown);
            run.Quit();

            using GameRun again = Menu(dataDir: run.dataDir);
            Assert.DoesNotContain("DailyRewards/", again.Do("show"));
            // On the same day the panel stays hidden, so no Claim object exists to tap.
            Assert.Contains("no active object named Claim", again.Do("tap Claim"));
        }

        [Fact]
        public void TheStreakGoesOnNextDayRestartsAfterAMissedDayAndHidesWhenTheClockGoesBack() {
            // Streak 2 with the last claim a day ago shows day 2 as taken and day 3 as claimable,
            // paying 5 diamonds (3 + 5 = 8). Each run is disposed before the next one starts.
            using (GameRun nextDay = Menu(() => {
                PlayerPrefs.SetInt("dailyrewardstreak", 2);
                PlayerPrefs.SetString("lastclaimtime", Stamp(DateTime.Now.AddDays(-1)));
            })) {
                string shown = nextDay.Do("show");
                Assert.Contains("Day2/Taken: Taken", shown);
                Assert.Contains("Day3/Claimable/Amount: 5", shown);
                Assert.Contains("Day4/Later/Amount: 800", shown);
                shown = nextDay.Do("tap Claim\nwait 1\nshow");
                Assert.Contains("DailyClaimPopup/DiamondIcon: [Diamond]", shown);
                Assert.Contains("cash 250, diamonds 8", shown);
            }
            // A last claim three days ago resets the streak of 4 to day 1.
            using (GameRun missed = Menu(() => {
                PlayerPrefs.SetInt("dailyrewardstreak", 4);
                PlayerPrefs.SetString("lastclaimtime", Stamp(DateTime.Now.AddDays(-3)));
            })) {
                Assert.Contains("Day1/Claimable/Amount: 200", missed.Do("show"));
            }
            using GameRun clockBack = Menu(() => {
                PlayerPrefs.SetInt("dailyrewardstreak", 4);
                PlayerPrefs.SetString("lastplayedtime", Stamp(DateTime.Now.AddDays(1)));
            });
            Assert.DoesNotContain("DailyRewards/", clockBack.Do("show"));
            Assert.Equal(0, PlayerPrefs.GetInt("dailyrewardstreak", -1));
        }

        [Fact]
        public void FreeRewardsGiveTheirCashAndDiamonds() {
            using GameRun run = Menu();
            string shown = run.Do("tap OpenFreeRewards\nwait 1\ntap FreeClick\nwait 1\nshow");
            // The free click pays 200 cash and 1 diamond (250 + 200, 3 + 1). It then counts down
            // from ten minutes, which the pattern allows to have already ticked into 09:5x.
            Assert.Contains("cash 450, diamonds 4", shown);
            Assert.Contains("FreeClaimDialog/CashGroup/Amount: +$200", shown);
            Assert.Matches(@"FreeClick/Timer: 00:(10:00|09:5\d)", shown);
            // A second tap while the timer runs pays nothing.
            Assert.Contains("cash 450, diamonds 4", run.Do("tap FreeClick\nwait 1\nshow"));

            // The video adds 350 (450 to 800). The Facebook and Twitter buttons together add 1000
            // cash and 4 diamonds, and opening a page is printed on the console.
            Assert.Contains("cash 800, diamonds 4", run.Do("tap Video\nwait 1\nshow"));
            Assert.Contains("[open url] http://facebook.example/", Printed(run, "tap Facebook\nwait 1\ntap Twitter\nwait 1"));
            shown = run.Do("show");
            Assert.Contains("cash 1800, diamonds 8", shown);
            Assert.Contains("FacebookTick: [Tick]", shown);
            Assert.DoesNotContain("FreeRewardsPanel/Twitter/", shown);
            run.Quit();

            using GameRun again = Menu(dataDir: run.dataDir);
            // After the restart the ticks and hidden entries are the other way round from the
            // first run, and the test checks both states.
            shown = again.Do("tap OpenFreeRewards\nwait 1\nshow");
            Assert.Contains("TwitterTick: [Tick]", shown);
            Assert.DoesNotContain("FreeRewardsPanel/Facebook/", shown);
        }

        [Fact]
        public void TheFreeClickComesBackAfterTenMinutes() {
            using GameRun run = Menu(() => PlayerPrefs.SetString("lastclicktime", Stamp(DateTime.Now.AddMinutes(-10.1))));
            string shown = run.Do("tap OpenFreeRewards\nwait 1\nshow");
            Assert.Contains("FreeClick/Claim: Claim", shown);
            Assert.DoesNotContain("FreeClick/Timer", shown);
        }

        [Fact]
        public void TheUnpaidStoreGrantsNothing() {
            using GameRun run = Menu();
            // With payments off, each purchase shows the fail popup and changes no money, unlocks
            // or saved flags.
            foreach (string item in new[] { "SmallCash", "BigDia", "UnlockAll", "PermaDouble" }) {
                string shown = run.Do("tap OpenStore\nwait 1\ntap Buy" + item + "\nwait 1\nshow\ntap CloseFail");
                Assert.Contains("FailPopup/Message", shown);
                Assert.DoesNotContain("SuccessPopup", shown);
                Assert.Contains("cash 250, diamonds 3", shown);
            }
            Assert.False(CarsResourcesContainer.instance.carsDataSlots[3].carSpecs.isUnlocked);
            Assert.Equal(0, PlayerPrefs.GetInt("permadouble", 0));
        }

        [Fact]
        public void APayingStoreGrantsEachReward() {
            using GameRun run = Menu();
            // PayForTests is static, so it is switched off in finally to keep later tests unpaid.
            Store.PayForTests(true);
            try {
                string Buy(string item) => run.Do("tap OpenStore\nwait 1\ntap Buy" + item + "\nwait 1\nshow\ntap CloseSuccessPopup");
                string shown = Buy("SmallCash");
                Assert.Contains("SuccessPopup/CashGroup/Amount: +$10000", shown);
                Assert.Contains("cash 10250, diamonds 3", shown);
                // 10250 + 120000 = 130250 after BigCash, and MediumDia adds 100 diamonds (3 +
                // 100).
                Assert.Contains("cash 130250, diamonds 3", Buy("BigCash"));
                shown = Buy("MediumDia");
                Assert.Contains("SuccessPopup/DiamondGroup/Amount: +100", shown);
                Assert.Contains("cash 130250, diamonds 103", shown);
                Assert.Contains("SuccessPopup/UnlockAllGroup", Buy("UnlockAll"));
                Assert.True(CarsResourcesContainer.instance.carsDataSlots.All(c => c.carSpecs.isUnlocked));
                Assert.True(CarsResourcesContainer.instance.paintDataSlots.All(p => p.paintSpecs.isUnlocked));
                Assert.Equal(1, PlayerPrefs.GetInt("unlockall", 0));
                Assert.Contains("SuccessPopup/DoubleRewardGroup", Buy("PermaDouble"));
                Assert.Equal(1, PlayerPrefs.GetInt("permadouble", 0));
            } finally { Store.PayForTests(false); }
        }

        [Fact]
        public void TheStarterPackIsOfferedOnceASessionAfterTheFirstStoreVisitUntilBought() {
            using GameRun first = Menu();
            // The first session only marks the store visit, so the starter pack first appears in
            // the second session.
            Assert.DoesNotContain("StarterPack/", first.Do("tap OpenStore\nwait 1\nshow"));
            first.Quit();

            using GameRun second = Menu(dataDir: first.dataDir);
            string shown = second.Do("tap OpenStore\nwait 1\nshow");
            Assert.Contains("StarterPack/BuyStarterPack/Label: BUY NOW - $1.99", shown);
            Assert.Contains("FailPopup", second.Do("tap BuyStarterPack\nwait 1\nshow"));
            // A failed buy, a race and a return to the garage in the same session must not offer
            // the pack again.
            Assert.Contains("[scene race]", second.Do("tap CloseFail\ntap CloseStarterPack\ntap CloseStore\ntap Play\ntap OneWay\ntap WorldA\nwait 6"));
            EngineHost.LoadScene("garage");
            Assert.DoesNotContain("StarterPack/", second.Do("wait 1\ntap OpenStore\nwait 1\nshow"));
            second.Quit();

            using GameRun third = Menu(dataDir: first.dataDir);
            Store.PayForTests(true);
            try {
                shown = third.Do("tap OpenStore\nwait 1\ntap BuyStarterPack\nwait 1\nshow");
            } finally { Store.PayForTests(false); }
            Assert.Contains("SuccessPopup/StarterPackGroup", shown);
            // A paid pack adds 25000 cash and 35 diamonds and unlocks the first three cars but not
            // the fourth. The fourth session no longer offers it.
            Assert.Contains("cash 25250, diamonds 38", shown);
            Assert.Equal(new[] { true, true, true, false }, CarsResourcesContainer.instance.carsDataSlots.Select(c => c.carSpecs.isUnlocked));
            third.Quit();

            using GameRun fourth = Menu(dataDir: first.dataDir);
            Assert.DoesNotContain("StarterPack/", fourth.Do("tap OpenStore\nwait 1\nshow"));
        }

        [Fact]
        public void APurchaseAfterTheMinimumPlayTimeAsksForARatingOnce() {
            using GameRun run = Menu();
            ProfileDataContainer.instance.addUserCash(10000);
            // Waiting 300 seconds reaches the play time the prompt needs. The prompt shows after
            // the car purchase, RateNow opens the store page, and a later paint purchase does not
            // ask again.
            string shown = run.Do("wait 300\ntap NextCar\nwait 1\ntap BuyCar\nwait 1\nshow");
            Assert.Contains("RatingPanel/Message", shown);
            Assert.Contains("[open url] market://details?id=com.example.racinggame", Printed(run, "tap RateNow\nwait 1"));
            shown = run.Do("show");
            Assert.DoesNotContain("RatingPanel", shown);
            Assert.DoesNotContain("RatingPanel", run.Do("tap PaintTab\nwait 1\ntap PaintSlotButton 2\nwait 1\ntap Buy\nwait 1\nshow"));
            Assert.True(CarsResourcesContainer.instance.paintDataSlots[1].paintSpecs.isUnlocked);
        }

        [Fact]
        public void NoRatingIsAskedBeforeTheMinimumPlayTime() {
            using GameRun run = Menu();
            ProfileDataContainer.instance.addUserCash(10000);
            // Without the long wait, the same purchase brings no prompt.
            Assert.DoesNotContain("RatingPanel", run.Do("tap NextCar\nwait 1\ntap BuyCar\nwait 1\nshow"));
            // The play time is kept as it is counted, not only when the module is destroyed.
            Assert.True(PlayerPrefs.GetInt("AskForRatingSecondsElapsed") > 0);
        }

        [Fact]
        public void BackClosesThePanelsInTurnThenQuitsAfterAnAd() {
            using GameRun run = Menu();
            // Escape on the mode panel closes it, and Escape on the world panel goes back to the
            // mode panel. With no panel open, Escape opens the quit panel, and Escape again closes
            // it.
            Assert.DoesNotContain("GameTypePanel", run.Do("tap Play\nwait 1\nkey Escape\nshow"));
            string shown = run.Do("tap Play\ntap OneWay\nwait 1\nkey Escape\nshow");
            Assert.Contains("GameTypePanel/OneWay", shown);
            Assert.DoesNotContain("LocationPanel", shown);
            Assert.Contains("QuitPanel/Message", run.Do("key Escape\nkey Escape\nwait 1\nshow"));
            Assert.DoesNotContain("QuitPanel", run.Do("key Escape\nwait 1\nshow"));
            int shownAds = HZInterstitialAd.shown;
            run.Do("key Escape\nwait 1");
            // Quitting does not wait on a paused clock.
            Time.timeScale = 0;
            // Confirming the quit sets the game's Quit flag and shows exactly one interstitial ad.
            run.Do("tap QuitYes\nwait 1");
            Assert.True(run.game.Quit);
            Assert.Equal(shownAds + 1, HZInterstitialAd.shown);
        }

        [Fact]
        public void BackOnTheSplashOpensAndClosesTheQuitPanel() {
            UiMaster.showTouchSplash = true;
            using GameRun run = GameRun.InGarage();
            // On the touch splash, Escape also opens the quit panel and a second Escape closes it.
            Assert.Contains("QuitPanel/Message", run.Do("key Escape\nwait 1\nshow"));
            Assert.DoesNotContain("QuitPanel", run.Do("key Escape\nwait 1\nshow"));
        }

        [Fact]
        public void ADailyReminderReplacesThePreviousOneAndTheLanguageIsReported() {
            using GameRun run = Menu();
            // Startup schedules exactly one reminder and saves its id under previousnotifyid. The
            // Language button reports an analytics event for English.
            Assert.Equal("Your daily reward is waiting!", EtceteraAndroid.scheduled.Values.Single().subtitle);
            int id = PlayerPrefs.GetInt("previousnotifyid", -1);
            Assert.True(EtceteraAndroid.scheduled.ContainsKey(id));
            run.Do("tap Language\nwait 0.5");
            Assert.Contains(GameAnalyticsSDK.GameAnalytics.events, e => e.Key == "languagetrack:en");
            run.Quit();

            using GameRun again = Menu(dataDir: run.dataDir);
            // The next start cancels the saved id and leaves one new reminder.
            Assert.False(EtceteraAndroid.scheduled.ContainsKey(id));
            Assert.Single(EtceteraAndroid.scheduled);
        }
    }
}
