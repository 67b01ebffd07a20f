/*
 * Drives a whole game run through text commands (press, release, tap, key, wait, show) and checks
 * what RaceMaster and the race UI report for scoring, nitro, collisions, the continue offer,
 * pausing and the game-over reward. Cruising stops traffic from spawning by itself, so every car a
 * test meets is one that CarAt activated at a chosen spot. Crashed builds on Cruising in a two-way
 * race and steers an oncoming car into the player's path, so the continue window is already open
 * when a test starts. Shown reads integers back out of the text that "show" returns.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Assets.Source.DataControl.Profile;
using Assets.Source.Game.Race;
using Assets.Source.Vehicles.Base;
using Assets.Source.Vehicles.TrafficCars;
using DG.Tweening;
using UnityEngine;
using Xunit;
using static Tests.RaceTests;

namespace Tests {
    // The race's rules (issue 7): scoring, nitro, crashes and the continue offer, pause, game over and
    // reward. Where a job needs a car at a given place, the test keeps other traffic out (its start speed
    // out of reach) and lets one of the traffic master's pooled cars in there; the game's code does the rest.
    public class RaceScoringTests {
        // Lets a pooled traffic car of steady speed in at x, z (driving back when asked, in two-way races).
        static TrafficCar CarAt(float x, float z, bool back = false) {
            // Picks the first inactive pooled car whose driving direction matches and whose speed
            // is not random. First throws if no car matches, so a test can only place as many such
            // cars as the pool holds.
            GameObject go = TrafficMaster.instance.trafficCarsPool.First(c => !c.activeSelf
                && c.GetComponent<TrafficCar>()._isDrivingBack == back && !c.GetComponent<TrafficCar>().isDrivingSpeedRandom);
            TrafficCar car = go.GetComponent<TrafficCar>();
            go.transform.position = new Vector3(x, 0, z);
            // The lane is the index of the first lane within 2 units of x, or -1 if there is none.
            // Setting the desired lane equal to the current one leaves no lane change pending,
            // which is how the traffic test recognises a lane change.
            car.currentLaneID = car.desiredLaneID = System.Array.FindIndex(Host.RaceScene.lanes, l => Mathf.Abs(l - x) < 2);
            // The car is switched on only after its position and lane are set, so it enters the
            // scene already in place.
            go.SetActive(true);
            return car;
        }

        /// <summary>
        /// Matches the path, a colon, an optional plus and a signed integer. For example,
        /// "ScorePopUp/Points: +200" gives 200. If the path is absent, the group is empty and
        /// int.Parse throws, which fails the test.
        /// </summary>
        static int Shown(string shown, string path) => int.Parse(Regex.Match(shown, Regex.Escape(path) + @": \+?(-?\d+)").Groups[1].Value);

        // The player at about 80 km/h in the middle of the road, no traffic coming by itself.
        static GameRun Cruising(string mode = "", System.Action inGarage = null) {
            GameRun run = InRace(mode, inGarage);
            // Set after InRace, so the garage and the race start as usual and only later spawning
            // is affected.
            Assets.Source.DataControl.GameData.GameDataContainer.instance.startSpawnSpeed = 1000;
            run.Do("press Gas\nwait 1.5\nrelease Gas");
            return run;
        }

        // A crash into an oncoming car, the continue offer open.
        static GameRun Crashed(System.Action inGarage = null) {
            GameRun run = Cruising("TWO_WAYS", inGarage);
            // CarAt is called with the left-lane x so that it picks an oncoming car and gives it
            // that lane. The car is then moved onto x 0, straight ahead of the player in the
            // middle.
            CarAt(-1.75f, 60, true).transform.position = new Vector3(0, 0, 60);
            // Three and a half seconds lets the two cars meet and the crash play out.
            run.Do("wait 3.5");
            return run;
        }

        [Fact]
        public void OvertakesMakeACombo_DistanceAndHighSpeedScoreToo() {
            using GameRun run = Cruising();
            // Four cars in the lane at x 1.75, at z 40, 55, 70 and 85, so the player passes each
            // one closely in turn.
            for (int i = 0; i < 4; i++) CarAt(1.75f, 40 + 15 * i);
            string shown = run.Do("wait 3.5\nshow");
            RaceMaster race = RaceMaster.instance;
            Assert.Equal(4, race.CloseOvertakes);
            // Each overtake in a combo is worth 50 more than the one before: 50 + 100 + 150 + 200
            // = 500.
            Assert.Equal(50 + 100 + 150 + 200, race.OvertakesScore);
            Assert.Contains("Combo/ComboNumber: 4", shown);
            Assert.Contains("Combo/ComboPraise: GOOD", shown);
            Assert.Contains("ScorePopUp/Points: +200", shown);
            // The distance score is expected to be 0.4 points per unit travelled, give or take one
            // point.
            Assert.InRange(race.DistanceScore, race.DistanceTraveled * 0.4f - 1, race.DistanceTraveled * 0.4f + 1);
            Assert.Equal(0.2f, race.highspeedscoremultiplier);
            Assert.True(race.HighSpeedScore > 0);
            Assert.Equal(race.DistanceScore + race.OvertakesScore + race.HighSpeedScore + race.OppositeDirScore + race.bonusPoints, race.TotalScore);
            // Seven more seconds without an overtake let the combo expire, so its counter is no
            // longer shown.
            Assert.DoesNotContain("ComboNumber", run.Do("wait 7\nshow"));
            CarAt(1.75f, 60);
            run.Do("wait 3");
            // The next overtake starts a new combo at 50, so the total becomes 500 + 50 = 550.
            Assert.Equal(550, race.OvertakesScore);
        }

        [Fact]
        public void TheHighSpeedScoreGrowsWithTheSpeedTier() {
            using GameRun run = InRace();
            // At the start speed, with no gas, the high-speed score stays at zero.
            run.Do("wait 2");
            Assert.Equal(0, RaceMaster.instance.HighSpeedScore);
            var tiers = new System.Collections.Generic.List<float>();
            run.Do("press Gas");
            // Samples the multiplier 40 times, every 0.2 s, over 8 seconds of gas. It records only
            // the values that change. LastOrDefault gives 0 on an empty list, so the first value
            // is always recorded.
            for (int i = 0; i < 40; i++) {
                run.Do("wait 0.2");
                float tier = RaceMaster.instance.highspeedscoremultiplier;
                if (tiers.LastOrDefault() != tier) tiers.Add(tier);
            }
            // The tiers must appear in this exact order, with none skipped or repeated, so the
            // multiplier only ever rises while the gas is held.
            Assert.Equal(new[] { 0.2f, 0.5f, 1f, 2f }, tiers);
            int score = RaceMaster.instance.HighSpeedScore;
            run.Do("wait 1");
            // One more second at the top tier must add between 19 and 21 points.
            Assert.InRange(RaceMaster.instance.HighSpeedScore - score, 19, 21);
        }

        [Fact]
        public void TheOncomingLanesScoreInTwoWayRacesAndShowTheMarker() {
            using GameRun run = InRace("TWO_WAYS");
            RectTransform marker = (RectTransform)GameObject.Find("OppositeLane").transform;
            float hidden = marker.anchoredPosition.x;
            // Steering left for a second moves the player into the oncoming lanes, and three
            // seconds there earn the opposite-direction score.
            run.Do("press SteerLeft\nwait 1\nrelease SteerLeft\nwait 3");
            Assert.True(RaceMaster.instance.IsOpposite);
            Assert.InRange(RaceMaster.instance.OppositeDirScore, 25, 40);
            // The marker slides 200 units right of its hidden x while the player is in the
            // oncoming lanes, and back when it leaves them (checked to one decimal place).
            Assert.Equal(hidden + 200, marker.anchoredPosition.x, 1);
            run.Do("press SteerRight\nwait 1.5\nrelease SteerRight\nwait 1");
            Assert.False(RaceMaster.instance.IsOpposite);
            Assert.Equal(hidden, marker.anchoredPosition.x, 1);
        }

        [Fact]
        public void EachDistanceMilestoneGivesAFifthOfItAsBonus() {
            using GameRun run = InRace();
            string shown = "";
            // Re-presses gas on every half-second step, for at most 40 steps (20 s), and stops
            // once 1010 units are covered. Only the last dump is kept.
            for (int i = 0; i < 40 && RaceMaster.instance.DistanceTraveled < 1010; i++) shown = run.Do("press Gas\nwait 0.5\nshow");
            Assert.Contains("Milestone/MilestoneText: 1 KM ACHIEVED!", shown);
            Assert.Contains("Milestone/MilestoneBonus: +200 BONUS POINTS", shown);
            // The first kilometre adds 1000 / 5 = 200 bonus points.
            Assert.Equal(200, RaceMaster.instance.bonusPoints);
        }

        [Fact]
        public void NitroBoostsForTenSecondsThenRefillsOverTheCooldown() {
            using GameRun run = Cruising();
            RaceMaster race = RaceMaster.instance;
            NitroReference bar = InputMaster.instance.nitroButton.GetComponentInChildren<NitroReference>();
            Assert.True(race.nitroAvailable && bar.nitroProgressBarImage.color == bar.nitroReadyColor);
            // Four seconds into the boost, the bar has drained to 1 - 4/10 = 0.6.
            run.Do("tap Nitro\nwait 4");
            Assert.True(race.nitroOn && !race.nitroAvailable);
            Assert.True(Player.RawDrivingSpeed > Player.MaximalRawCarSpeed, "raw " + Player.RawDrivingSpeed);
            Assert.True(race.camtween.IsPlaying());
            Assert.True(GameObject.Find("ThrusterEffect(Clone)").activeSelf && GameObject.Find("NitroStreakEffect(Clone)").activeSelf);
            Assert.True(Player.carAudio.nitroSource.isPlaying);
            Assert.Equal(0.6f, bar.nitroProgressBarImage.fillAmount, 1);
            // At 10.5 seconds the boost is over. The bar switches to its cooling-down color and
            // the button cannot be pressed.
            run.Do("wait 6.5");
            Assert.False(race.nitroOn || race.nitroAvailable);
            Assert.Equal(bar.nitroCoolingDownColor, bar.nitroProgressBarImage.color);
            Assert.False(InputMaster.instance.nitroButton.GetComponent<UnityEngine.UI.Button>().interactable);
            run.Do("wait 10");
            // Ten seconds into the cooldown the bar is back at half.
            Assert.Equal(0.5f, bar.nitroProgressBarImage.fillAmount, 1);
            // After another 10.5 seconds, nitro is available again and the Space key starts it
            // without the button.
            run.Do("wait 10.5\nkey Space");
            Assert.True(race.nitroOn);
        }

        [Fact]
        public void HittingTrafficWithNitroThrowsItAwayForBashPoints() {
            using GameRun run = Cruising();
            run.Do("tap Nitro");
            // The car is placed at x 0, straight in the path of the boosting player.
            TrafficCar car = CarAt(0, 60);
            run.Do("wait 2");
            // The single bashed car is expected to count as two close overtakes, worth 50 and 100,
            // while the player's hitpoints stay at 100.
            Assert.Equal(2, RaceMaster.instance.CloseOvertakes);
            Assert.Equal(50 + 100, RaceMaster.instance.OvertakesScore);
            Assert.Equal(100, RaceMaster.instance.hitpoints);
            Assert.True(car.transform.position.y > 1, "thrown to " + car.transform.position);
            run.Do("wait 2");
            // Once thrown, the car is deactivated within two more seconds.
            Assert.False(car.gameObject.activeSelf);
        }

        [Fact]
        public void HardHitsCostHitpoints_HalfWhenThePlayerIsAhead() {
            using GameRun run = Cruising();
            RaceMaster race = RaceMaster.instance;
            BasePlayerCar player = Player;
            // A clean overtake first starts a combo, so the later check can see a hard hit clear
            // the combo timer.
            CarAt(1.75f, 40);
            run.Do("wait 2");
            Assert.Equal(50, race.OvertakesScore);
            TrafficCar car = null;
            // Notes the player's speed, puts a steady car z units ahead and waits one short step.
            // It returns the damage the test expects: (speed difference) × 2.2 - 10. For example,
            // a difference of 20 gives 34.
            float Hit(float z) {
                float speed = player.RawDrivingSpeed;
                car = CarAt(0, z);
                run.Do("wait 0.04");
                return (speed - car.CurrentRawDrivingSpeed) * 2.2f - 10;
            }
            float behind = Hit(8.5f);
            run.Do("wait 1");
            // The hit at 8.5 must cost only half of the computed damage, checked to whole
            // hitpoints.
            Assert.Equal(100 - behind / 2, race.hitpoints, 0);
            float ahead = Hit(30);
            string shown = run.Do("wait 1\nshow");
            Assert.Equal(0, race._overtakesTracker.getComboTimer());
            // The hit at 30 costs its full damage on top, within one hitpoint.
            Assert.InRange(race.hitpoints, 100 - behind / 2 - ahead - 1, 100 - behind / 2 - ahead + 1);
            Assert.Contains("Dashboard/Health:", shown);
            // Below 50 hitpoints, smoke objects are present.
            Assert.True(race.hitpoints < 50 && Object.FindObjectsOfType<SmokeSpeedChooser>().Length > 0);

            // The last hit car goes back to the traffic master, and the player regains speed
            // before the final hit.
            TrafficMaster.instance.resetCar(car.gameObject);
            run.Do("press Gas\nwait 1.5\nrelease Gas");
            // With one hitpoint left, any positive damage must be fatal, which is why the computed
            // damage is asserted to be above zero.
            race.hitpoints = 1;
            Assert.True(Hit(30) > 0);
            run.Do("wait 1");
            Assert.True(race.isDead);

        }

        [Fact]
        public void ASmallBumpOnlySlowsThePlayer() {
            using GameRun run = InRace();
            // No gas is pressed here, so the player meets the car at the start speed.
            Assets.Source.DataControl.GameData.GameDataContainer.instance.startSpawnSpeed = 1000;
            TrafficCar car = CarAt(0, 16);
            run.Do("wait 0.04");
            // The computed difference × 2.2 lies between 0 and 10, so after subtracting 10 the hit
            // does no damage.
            Assert.True((Player.RawDrivingSpeed - car.CurrentRawDrivingSpeed) * 2.2f is > 0 and < 10);
            // Waits in 0.04 s steps, at most 60 of them (2.4 s), until the player's raw speed
            // drops to 10 or below.
            for (int i = 0; i < 60 && Player.RawDrivingSpeed > 10; i++) run.Do("wait 0.04");
            Assert.True(Player.RawDrivingSpeed < car.CurrentRawDrivingSpeed);
            Assert.Equal(100, RaceMaster.instance.hitpoints);
            Assert.Contains(Object.FindObjectsOfType<TimedLife>(), e => e.name == "SparkEffect(Clone)");
        }

        [Fact]
        public void AFatalCrashOffersToContinueForDiamondsOrOnceForAVideo() {
            using GameRun run = Crashed();
            RaceMaster race = RaceMaster.instance;
            string offer = run.Do("show");
            Assert.True(race.isDead);
            Assert.Contains(Object.FindObjectsOfType<TimedLife>(), e => e.name == "ExplosionEffect(Clone)");
            // The continue offer freezes time.
            Assert.Equal(0, Time.timeScale);
            Assert.Contains("ContinueWindow/PayDiamonds/DiamondCost: SPEND 1", offer);
            Assert.Contains("ContinueWindow/WatchVideo/Caption: WATCH VIDEO", offer);
            // The countdown may already have ticked once when shown, so either 10 or 9 is
            // accepted.
            Assert.Matches("ContinueWindow/ContinueTimer: (9|10)", offer);

            run.Do("tap PayDiamonds\nwait 1");
            Assert.False(race.isDead);
            Assert.Equal(1, Time.timeScale);
            // The profile these runs start with holds three diamonds, so paying the first continue
            // leaves two.
            Assert.Equal(2, ProfileDataContainer.instance.getUserDiamonds());
            Assert.Equal(race.maxhitpoints, race.hitpoints);
            // Continuing restores full hitpoints and grants between 2 and 2.6 seconds of
            // invulnerability.
            Assert.InRange(race.invultimer, 2, 2.6f);
            Assert.True(Player.IsControllable);
            bool blinked = false;
            // Over ten 0.04 s steps, at least one frame must hide the car's first child. That is
            // the blink during invulnerability.
            for (int i = 0; i < 10; i++) { run.Do("wait 0.04"); blinked |= !Player.transform.GetChild(0).gameObject.activeSelf; }
            Assert.True(blinked);

            // Waits out the invulnerability before the second crash.
            run.Do("wait 2.6");
            CarAt(-1.75f, 60, true).transform.position = new Vector3(0, 0, 60);
            string second = run.Do("wait 3.5\nshow");
            // The second continue costs two diamonds, and the video option is gone.
            Assert.Contains("DiamondCost: SPEND 2", second);
            Assert.DoesNotContain("WATCH VIDEO", second);
        }

        [Fact]
        public void TheFirstContinueCanBeAVideo() {
            using GameRun run = Crashed();
            run.Do("tap WatchVideo\nwait 0.5");
            Assert.False(RaceMaster.instance.isDead);
            // A watched video costs nothing, so all three diamonds remain.
            Assert.Equal(3, ProfileDataContainer.instance.getUserDiamonds());
            Assert.Equal(1, Time.timeScale);
        }

        [Fact]
        public void TooFewDiamondsOpenTheShopAndHoldTheCountdown() {
            using GameRun run = Crashed(() => ProfileDataContainer.instance.subtractDiamonds(3));
            string shown = run.Do("tap PayDiamonds\nwait 5\nshow");
            Assert.Contains("StorePanel/BuySmallDia", shown);
            Assert.True(RaceMaster.instance.isDead);
            // Five seconds in the shop leave the countdown at 10 or 9, so it does not run while
            // the shop is open.
            Assert.Matches("ContinueTimer: (9|10)", shown);
            run.Do("tap CloseStore\nwait 11");
            // Once the shop is closed, eleven seconds let the countdown run out and end the game.
            Assert.True(RaceMaster.instance.gameEndingSoon);
        }

        [Fact]
        public void RefusingEndsTheRaceWithTheSpeedBonusAndAQuote() {
            using GameRun run = Crashed();
            RaceMaster race = RaceMaster.instance;
            // Read before refusing. The bonus is (int)(speed × 5); for example, 20.7 gives 103.
            float speed = Player.RawDrivingSpeed;
            string shown = run.Do("tap NoThanks\nwait 1\nshow");
            // Just after refusing, the game is still on but marked as ending. It is off after 3.5
            // more seconds.
            Assert.True(race.gameEndingSoon && race.IsGameOn);
            Assert.Equal((int)(speed * 5), race.bonusPoints);
            Assert.Contains("KilledPanel/SpeedBonus: +" + (int)(speed * 5), shown);
            // The quote only has to begin with a capital letter.
            Assert.Matches("KilledPanel/Quote: [A-Z]", shown);
            run.Do("wait 3.5");
            Assert.False(race.IsGameOn);
        }

        [Fact]
        public void PauseStopsTimeAndAudio_TheBackKeyResumesThroughTheCountdown() {
            using GameRun run = InRace();
            run.Do("tap Pause");
            Assert.Equal(0, Time.timeScale);
            Assert.True(AudioListener.pause);
            Assert.Contains("PauseMenu/PauseTitle: PAUSED", run.Do("show"));
            Assert.Contains("SettingsWindow/MusicVolume", run.Do("tap OpenSettings\nshow"));
            // The first Escape closes the settings window and leaves the pause menu open.
            run.Do("key Escape");
            string shown = run.Do("show");
            Assert.DoesNotContain("SettingsWindow", shown);
            Assert.Contains("PAUSED", shown);
            // The second Escape resumes through a three-second countdown, with time still stopped.
            shown = run.Do("key Escape\nwait 0.5\nshow");
            Assert.Contains("Unpauser/Countdown: 3", shown);
            Assert.Equal(0, Time.timeScale);
            run.Do("wait 3");
            Assert.Equal(1, Time.timeScale);
            Assert.False(AudioListener.pause);
            // Escape pauses the running race again, then Quit asks for confirmation. Escape
            // dismisses that question without quitting.
            run.Do("key Escape\ntap Quit");
            Assert.Contains("QuitConfirm/QuitQuestion", run.Do("show"));
            Assert.DoesNotContain("QuitConfirm", run.Do("key Escape\nshow"));
            Assert.Contains("[scene garage]", run.Do("tap Quit\ntap QuitYes\nwait 3"));
            // Quitting to the garage restores normal time.
            Assert.Equal(1, Time.timeScale);
        }

        // Crashes, refuses, and lets the reward doubler's countdown run out.
        static void ToGameOver(GameRun run, bool doubleIt = false) {
            // Refuses the continue and waits 4.5 seconds for the offer to double the reward.
            run.Do("tap NoThanks\nwait 4.5");
            // Either accepts the doubling or waits 5.5 seconds for its countdown to lapse.
            if (doubleIt) run.Do("tap DoubleYes"); else run.Do("wait 5.5");
            run.Do("wait 0.5");
        }

        [Fact]
        public void GameOverCountsUpCreditsTheCashAndKeepsTheBestScore() {
            using GameRun run = Crashed();
            ToGameOver(run);
            // Before the results, a starter pack offer appears; it is suppressed by the
            // "dontofferstarter" pref.
            Assert.Contains("StarterPack/BuyStarterPack", run.Do("show"));
            // 0.3 seconds after closing the offer, the total is still counting up, so it lies
            // strictly between 0 and the final score.
            Assert.InRange(Shown(run.Do("tap CloseStarterPack\nwait 0.3\nshow"), "GameOverPanel/TotalScore"), 1, RaceMaster.instance.TotalScore - 1);
            string shown = run.Do("wait 2.5\nshow");
            RaceMaster race = RaceMaster.instance;
            // The five cash lines must add up to the shown total cash.
            int total = Shown(shown, "GameOverPanel/DistanceCash") + Shown(shown, "GameOverPanel/OvertakesCash") + Shown(shown, "GameOverPanel/HighSpeedCash")
                + Shown(shown, "GameOverPanel/OppositeDirectionCash") + Shown(shown, "GameOverPanel/BonusCash");
            Assert.Equal(race.TotalScore, Shown(shown, "GameOverPanel/TotalScore"));
            Assert.Equal(race.DistanceTraveled, Shown(shown, "GameOverPanel/Distance"));
            // Distance cash is distance × 0.1, rounded. For example, 1234 units give 123.
            Assert.Equal(Mathf.RoundToInt(race.DistanceTraveled * 0.1f), Shown(shown, "GameOverPanel/DistanceCash"));
            Assert.Equal(Mathf.RoundToInt(race.bonusPoints * 0.1f), Shown(shown, "GameOverPanel/BonusCash"));
            Assert.Equal(total, Shown(shown, "GameOverPanel/TotalCash"));
            // The cash readout is expected to be 250 plus the earned total.
            Assert.Contains("cash " + (250 + total), shown);
            int best = race.TotalScore;
            // Crashed races are two-way, so the best score is kept under the two-way record.
            Assert.Equal(best, ProfileDataContainer.instance.highestScoreTwoWays);
            run.Do("tap Restart\nwait 3");
            // Restart loads a new race with a new RaceMaster and a fresh, lower score.
            Assert.NotSame(race, RaceMaster.instance);
            Assert.True(RaceMaster.instance.IsGameOn && RaceMaster.instance.TotalScore < best);
            run.Quit();

            Assets.Source.UI.Master.UiMaster.showTouchSplash = false;
            using GameRun again = GameRun.InGarage(run.dataDir);
            string garage = again.Do("tap Play\nwait 1\nshow");
            Assert.Contains("cash " + (250 + total), garage);
            Assert.Contains("GameTypePanel/BestTwoWays: " + best, garage);
        }

        [Fact]
        public void AWatchedVideoOrABoughtPermanentDoubleDoublesTheReward() {
            // The "dontofferstarter" pref keeps the starter pack offer away, so the results appear
            // without it.
            using (GameRun run = Crashed(() => PlayerPrefs.SetInt("dontofferstarter", 1))) {
                ToGameOver(run, true);
                string shown = run.Do("wait 2.5\nshow");
                // The doubled line reads "TotalCash: n x 2 = m", and the profile is credited 250
                // plus 2n.
                int total = int.Parse(Regex.Match(shown, @"TotalCash: (\d+) x 2 = (\d+)").Groups[1].Value);
                Assert.Contains("cash " + (250 + 2 * total), shown);
                Assert.DoesNotContain("StarterPack", shown);
                Assert.Contains("[scene garage]", run.Do("tap Garage\nwait 3"));
            }
            // With "permadouble" set, the doubled line appears without tapping DoubleYes.
            using (GameRun run = Crashed(() => { PlayerPrefs.SetInt("permadouble", 1); PlayerPrefs.SetInt("dontofferstarter", 1); })) {
                run.Do("tap NoThanks\nwait 5");
                Assert.Matches(@"TotalCash: \d+ x 2 = \d+", run.Do("show"));
            }
        }
    }
}
