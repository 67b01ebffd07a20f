/*
 * Checks the race itself: how the chosen car is built, button and tilt steering, driving limits,
 * the recycled road tiles, traffic behaviour and race audio. InRace is the shared entry point,
 * also used by the scoring tests through a static import. It opens the garage, runs the caller's
 * setup and garage commands, taps through Play, mode and world, then waits for the race scene.
 * Player is the car held by the current RaceMaster, so it changes whenever a race is restarted.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Source.Audio.Components;
using Assets.Source.DataControl.AudioData;
using Assets.Source.DataControl.Profile;
using Assets.Source.DataControl.SettingsData;
using Assets.Source.DataControl.VehiclesData;
using Assets.Source.Game.Race;
using Assets.Source.InputControl.Components;
using Assets.Source.TileControl.Master;
using Assets.Source.TileControl.Tiles;
using Assets.Source.UI.Master;
using Assets.Source.Vehicles.Base;
using Assets.Source.Vehicles.Components;
using Assets.Source.Vehicles.PlayerVehicle;
using Assets.Source.Vehicles.TrafficCars;
using UnityEngine;
using Xunit;

namespace Tests {
    // The race (issue 6): the player's car, controls, driving, the endless road, traffic and race audio.
    public class RaceTests {
        // A race started from the garage: Play, the mode, the world; one second after it has loaded.
        internal static GameRun InRace(string mode = "", System.Action inGarage = null, string garage = "") {
            UiMaster.showTouchSplash = false;
            GameRun run = GameRun.InGarage();
            // Runs before any garage command, so changes to cash, settings or prefs are in place
            // when the garage UI is used.
            inGarage?.Invoke();
            run.Do(garage);
            // The mode string is matched with Contains. For example, "ONE_WAY WORLD_B" picks
            // OneWay and WorldB, and an empty string picks OneWay and WorldA.
            run.Do("tap Play\ntap " + (mode.Contains("TWO_WAYS") ? "TwoWays" : "OneWay") + "\ntap " + (mode.Contains("WORLD_B") ? "WorldB" : "WorldA"));
            // Polls every 0.1 s, at most 100 times (10 s), for the race scene to become active.
            for (int i = 0; i < 100 && EngineHost.ActiveScene != "race"; i++) run.Do("wait 0.1");
            run.Do("wait 1");
            return run;
        }

        internal static BasePlayerCar Player => RaceMaster.instance.playerCarReference;

        [Fact]
        public void TheChosenCarIsBuiltWithItsWheelsPaintAndSpecs() {
            using GameRun run = InRace("", () => ProfileDataContainer.instance.addUserCash(7000),
                "tap NextCar\nwait 1\ntap BuyCar\nwait 1\ntap PaintTab\nwait 1\ntap PaintSlotButton 2\nwait 1\ntap Buy\nwait 1\ntap WheelTab\nwait 1\ntap Wheel1\nwait 1\ntap Buy\nwait 1");
            BasePlayerCar car = Player;
            Assert.IsType<Vehicle>(car);
            Assert.Equal("PlayerVehicle", car.name);
            Assert.Null(car.GetComponent<Assets.Source.GarageSystem.Components.GarageCar>());
            // The bought car's 120 maximum hitpoints also become the race's starting hitpoints.
            Assert.Equal(120, car.carData.maxhitpoints);
            Assert.Equal(120, RaceMaster.instance.hitpoints);
            Assert.Equal(70, car.carSpecs.speed);
            Assert.Equal("SportWheels", CarsResourcesContainer.instance.vehicleCreator.wheelResourceName);
            Assert.Equal(Color.red, car.carBody.vehicleMesh.material.color);
            var wheels = car.carWheels.axles.SelectMany(a => new[] { a.leftWheel, a.rightWheel }).ToList();
            Assert.Equal(new[] { "WheelFL", "WheelFR", "WheelRL", "WheelRR" }, wheels.Select(w => w.name));
            // Every wheel must be parented directly to its root transform.
            Assert.All(wheels, w => Assert.Equal(w.transform.parent, w.rootTransform));
            Assert.Same(car, TrafficMaster.instance.playerCarReference);
            Assert.Same(car, Object.FindObjectOfType<UiRaceMaster>().playerCar);
            Assert.Equal("PlayerVehicleTag", car.tag);
            // The Sedan's first shift point lies above the lowest speed: braking goes back to first gear.
            run.Do("press Brake\nwait 8");
            Assert.Equal(1, car.CurrentRealGear);
        }

        [Fact]
        public void ButtonControlsSteerByTouchesInTheirRegions() {
            using GameRun run = InRace();
            ButtonsControls controls = Object.FindObjectOfType<ButtonsControls>();
            Assert.Equal("Controls", controls.transform.parent.name);
            Assert.Same(controls.gasButton, InputMaster.instance.gasButton);
            run.Do("press SteerRight\nwait 1");
            // Holding the right region drives steer input to 1, checked to two decimals.
            Assert.Equal(1f, InputMaster.instance.control.steerInput, 2);
            // The front wheels turn off the car's own heading, which the steering yaws too.
            Transform wheel = Player.carWheels.axles.First(a => a.axleType == Axle.AXLE.FRONT).leftWheel.rootTransform;
            Assert.Equal(5f, Player.transform.eulerAngles.y, 2);
            // The wheel's world yaw of 25° includes the car's own 5°, so the wheel itself is
            // turned 20°.
            Assert.Equal(25f, wheel.eulerAngles.y, 2);
            run.Do("release SteerRight\npress SteerLeft\nwait 2");
            Assert.Equal(-1f, InputMaster.instance.control.steerInput, 2);
        }

        [Fact]
        public void TiltControlsSteerByTheDevicesTilt() {
            using GameRun run = InRace("", null, "tap OpenSettings\ntap ControlTilt\ntap CloseSettings");
            Assert.Equal(SettingsDataContainer.INPUT_TYPE.TILT, SettingsDataContainer.instance.inputType);
            Assert.NotNull(Object.FindObjectOfType<AccelerometerControls>());
            Assert.Null(InputMaster.instance.steerLeftButton);
            run.Do("tilt 0.5\npress Gas\nwait 1");
            // A tilt of 0.5 gives a steer input of 0.5, which moves the car right of x 0.5.
            Assert.Equal(0.5f, InputMaster.instance.control.steerInput, 2);
            Assert.True(Player.transform.position.x > 0.5f);
            Assert.True(InputMaster.instance.control.driveInput > 0);
        }

        [Fact]
        public void GasBrakeAndSteeringDriveTheCarWithinTheRoad() {
            using GameRun run = InRace();
            BasePlayerCar car = Player;
            // The race starts at 30 to 33 km/h without gas.
            Assert.InRange((int)car.carDashboard.actualRealSpeed, 30, 33);
            string fast = run.Do("press Gas\nwait 3\nshow");
            int speed = car.carDashboard.actualRealSpeed;
            Assert.True(speed > 80 && car.CurrentRealGear >= 4, speed + " in gear " + car.CurrentRealGear);
            int shown = int.Parse(System.Text.RegularExpressions.Regex.Match(fast, @"Dashboard/Speed: (\d+)").Groups[1].Value);
            // The shown speed may lag up to 5 below the real speed.
            Assert.InRange(shown, speed - 5, speed);
            // After three seconds the distance reads 0.0x or more KM, with a non-zero second
            // decimal.
            Assert.Matches(@"Canvas/Dashboard/Distance: 0\.[0-9][1-9] KM", fast);
            Assert.Matches("Canvas/Dashboard/Time: 00:00:0[34]", fast);
            run.Do("release Gas\npress Brake\nwait 2");
            Assert.True(car.carDashboard.actualRealSpeed < speed - 10, "braked to " + car.carDashboard.actualRealSpeed);
            Assert.True(car.carLights.carStopLights.activeSelf);
            run.Do("wait 10");
            // Ten seconds of braking settle the raw speed between 6.8 and 6.82, which is the
            // lowest speed.
            Assert.InRange(car.RawDrivingSpeed, 6.8f, 6.82f);
            run.Do("release Brake\npress SteerRight\nwait 4");
            // Steering right for four seconds stops the car at x 6.5, and it goes no further.
            Assert.Equal(6.5f, car.transform.position.x, 3);
            run.Do("release SteerRight\npress SteerLeft\nwait 1.5");
            Assert.True(car.transform.position.x < 6);
        }

        [Fact]
        public void TheRoadOfTheChosenWorldNeverEnds() {
            using GameRun run = InRace("ONE_WAY WORLD_B");
            List<Assets.Source.TileControl.Base.BaseTile> tiles = Object.FindObjectOfType<TilesMaster>().tiles;
            // The chosen world lays three desert tiles.
            Assert.Equal(3, tiles.Count);
            Assert.All(tiles, t => Assert.IsType<DesertTile>(t));
            run.Do("press Gas\nwait 8");
            Assert.True(RaceMaster.instance.DistanceTraveled > 300, "distance " + RaceMaster.instance.DistanceTraveled);
            // After more than 300 units of driving there are still only three tiles, so the same
            // tiles are moved ahead.
            Assert.Equal(3, Object.FindObjectsOfType<DesertTile>().Length);
            var z = tiles.Select(t => t.transform.position.z).OrderBy(v => v).ToList();
            // Sorted by z, the first tile starts between -40 and 10, and each next one follows 50
            // units on.
            Assert.InRange(z[0], 10 - 50, 10);
            Assert.Equal(50, z[1] - z[0], 1);
            Assert.Equal(50, z[2] - z[1], 1);
        }

        [Fact]
        public void EveryTileOfTheWorldCanBeLaid() {
            using GameRun run = new GameRun();
            var game = Host.GameAssets.game;
            game.initializeContainer();
            game.worldType = Assets.Source.DataControl.GameData.GameDataContainer.WORLD_TYPE.WORLD_A;
            // Forty draws for WORLD_A must yield exactly two distinct tile names.
            Assert.Equal(2, Enumerable.Range(0, 40).Select(_ => game.getTile().name).Distinct().Count());
        }

        [Fact]
        public void TrafficComesAtTheStartSpeedChangesLanesAndIsRecycled() {
            using GameRun run = InRace();
            run.Do("wait 4");
            // Four seconds at the start speed bring no traffic.
            Assert.Empty(Object.FindObjectsOfType<TrafficCar>());
            run.Do("press Gas\nwait 1.5\nrelease Gas");
            var seen = new HashSet<TrafficCar>();
            bool laneChange = false, signalled = false, recycled = false;
            // Samples every half second, for at most 60 seconds, until both a lane change and a
            // recycled car have been seen.
            for (int i = 0; i < 120 && !(laneChange && recycled); i++) {
                run.Do("wait 0.5");
                TrafficCar[] active = Object.FindObjectsOfType<TrafficCar>();
                // A car counts as recycled once a car seen earlier sits inactive at z 150.
                recycled |= seen.Any(c => !c.gameObject.activeSelf && c.transform.position.z == 150);
                seen.UnionWith(active);
                foreach (TrafficCar c in active.Where(c => c.desiredLaneID != c.currentLaneID)) {
                    laneChange = true;
                    signalled |= c.carLeftTurnLight.activeSelf || c.carRightTurnLight.activeSelf;
                }
            }
            Assert.True(laneChange && recycled, "lane change " + laneChange + ", recycled " + recycled);
            Assert.All(seen, c => Assert.False(c._isDrivingBack));
            // Traffic left to itself never hits the player.
            Assert.Equal(100, RaceMaster.instance.hitpoints);
        }

        [Fact]
        public void InTwoWayRacesTheLeftLanesCarryOncomingCars() {
            using GameRun run = InRace("TWO_WAYS");
            run.Do("press Gas\nwait 1.5\nrelease Gas");
            var seen = new HashSet<TrafficCar>();
            for (int i = 0; i < 30; i++) {
                run.Do("wait 1");
                seen.UnionWith(Object.FindObjectsOfType<TrafficCar>());
            }
            Assert.Contains(seen, c => c._isDrivingBack);
            // Lanes 0 and 1 carry only oncoming cars, and the other lanes carry none.
            Assert.All(seen, c => Assert.Equal(c.currentLaneID < 2, c._isDrivingBack));
            // Oncoming cars are turned round to a yaw of 180°.
            Assert.All(seen.Where(c => c._isDrivingBack), c => Assert.Equal(180, c.transform.eulerAngles.y, 1));
        }

        [Fact]
        public void TrafficBrakesForACarAheadInItsLane() {
            using GameRun run = InRace();
            run.Do("press Gas\nwait 1\nrelease Gas");
            GameObject[] pool = TrafficMaster.instance.trafficCarsPool.Where(c => !c.activeSelf).Take(2).ToArray();
            // Both cars go into lane 3 at x 5, the rear one 10 units behind the front one.
            pool[0].transform.position = new Vector3(5, 0, 120);
            pool[1].transform.position = new Vector3(5, 0, 110);
            foreach (GameObject c in pool) { c.GetComponent<TrafficCar>().currentLaneID = c.GetComponent<TrafficCar>().desiredLaneID = 3; c.SetActive(true); }
            run.Do("wait 0.5");
            TrafficCar front = pool[0].GetComponent<TrafficCar>(), behind = pool[1].GetComponent<TrafficCar>();
            Assert.True(behind.carBrakeLights.activeSelf);
            Assert.False(front.carBrakeLights.activeSelf);
            // Within half a second, the rear car is braking and slower, while the front car drives
            // on without braking.
            Assert.True(behind.CurrentRawDrivingSpeed < front.CurrentRawDrivingSpeed);
        }

        [Fact]
        public void RaceMusicAndTheCarsSoundsPlayAtTheStoredVolumes() {
            using GameRun run = InRace("", () => {
                SettingsDataContainer.instance.musicVolume = 0.3f;
                SettingsDataContainer.instance.soundEffectsVolume = 0.2f;
            });
            run.Do("press Gas\nwait 0.5");
            AudioSource music = Object.FindObjectOfType<AudioPlayer>().GetComponent<AudioSource>();
            Assert.True(music.isPlaying);
            Assert.Contains(music.clip, AudioDataContainer.instance.raceMusicClips);
            Assert.Equal(0.3f, music.volume, 3);
            var audio = Player.carAudio;
            Assert.True(audio.engineSource.isPlaying);
            // The engine plays at 0.4, and one-shot effects use the stored 0.2.
            Assert.Equal(0.4f, audio.engineSource.volume, 3);
            Assert.Same(AudioDataContainer.instance.gearShiftSound, audio.gearBoxSource.clip);
            Assert.True(audio.skidSource.loop);
            Assert.Contains(audio.crashSoundSource.clip, AudioDataContainer.instance.crashSounds);
            Assert.Equal(0.2f, AudioObject.instance.source.volume, 3);
            run.Do("wait 2");
            // 2.5 seconds of gas take the car above second gear.
            Assert.True(Player.CurrentRealGear > 2);
        }
    }
}
