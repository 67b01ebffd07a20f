// The game's data in its plainest form, made as assets outside any scene: the data containers, the cars,
// wheel packs and paints with their prefabs, audio clips, project settings and the English terms. Scene
// and race-specific assets are added by the partial methods in the other GameAssets files.
using System.Collections.Generic;
using Assets.Source.DataControl.AudioData;
using Assets.Source.DataControl.Base;
using Assets.Source.DataControl.CarsData.Components;
using Assets.Source.DataControl.GameData;
using Assets.Source.DataControl.Profile;
using Assets.Source.DataControl.SettingsData;
using Assets.Source.DataControl.Traffic;
using Assets.Source.DataControl.UI;
using Assets.Source.DataControl.VehiclesData;
using Assets.Source.GarageSystem.Components;
using Assets.Source.Vehicles.Components;
using UnityEngine;
using static Host.Kit;

namespace Host {
    public static partial class GameAssets {
        /// <summary>
        /// Filled once by Create; scenes and the host read them directly.
        /// </summary>
        public static GameDataContainer game;
        public static ProfileDataContainer profile;
        public static SettingsDataContainer settings;
        public static CarsResourcesContainer cars;
        public static AudioDataContainer audio;
        public static TrafficResourcesContainer traffic;
        public static UiDataContainer ui;
        /// <summary>
        /// The seven containers together, in the order game, profile, settings, cars, audio,
        /// traffic, ui.
        /// </summary>
        public static BaseDataContainer[] containers;
        public static MELRALIXProjectSetting projectSetting;

        // name, cash price, diamond price, speed default/limit, handling default/limit, braking default/limit, cruise speed, hitpoints
        static readonly object[][] carTable = {
            new object[] { "Hatchback", 0u, 0u, 60, 90, 40, 70, 40, 70, 30, 100 },
            new object[] { "Sedan", 5000u, 0u, 70, 110, 50, 80, 50, 80, 35, 120 },
            new object[] { "Coupe", 0u, 40u, 85, 130, 60, 90, 60, 90, 40, 140 },
            new object[] { "Supercar", 20000u, 20u, 100, 150, 70, 100, 70, 100, 45, 160 },
        };
        /// <summary>
        /// The first wheel and paint cost nothing and are the starting choice for the vehicle
        /// creator.
        /// </summary>
        static readonly (string name, uint price)[] wheelTable = { ("Steel", 0), ("Sport", 1500), ("Racing", 3000) };
        static readonly (string name, uint price, Color color)[] paintTable = {
            ("White", 0, Color.white), ("Red", 500, Color.red), ("Blue", 800, new Color(0, 0, 1)), ("Black", 1200, Color.black) };

        /// <summary>
        /// Filled by the asset methods and registered whole as the English localization source at
        /// the end of Create.
        /// </summary>
        public static readonly Dictionary<string, string> englishTerms = new Dictionary<string, string>();

        public static void Create() {
            // Every asset is made inside one EngineHost.Asset call; the function passed returns 0.
            EngineHost.Asset(() => {
                // Containers exist before the Create steps because those steps write into them,
                // and garage assets come before race assets. Five gear ratios, falling from 3.2 to
                // 0.9.
                game = ScriptableObject.CreateInstance<GameDataContainer>();
                game.gearsRatios = new float[] { 3.2f, 2.1f, 1.5f, 1.15f, 0.9f };
                profile = ScriptableObject.CreateInstance<ProfileDataContainer>();
                settings = ScriptableObject.CreateInstance<SettingsDataContainer>();
                cars = ScriptableObject.CreateInstance<CarsResourcesContainer>();
                audio = ScriptableObject.CreateInstance<AudioDataContainer>();
                traffic = ScriptableObject.CreateInstance<TrafficResourcesContainer>();
                ui = ScriptableObject.CreateInstance<UiDataContainer>();
                containers = new BaseDataContainer[] { game, profile, settings, cars, audio, traffic, ui };
                CreateCars();
                CreateAudio();
                CreateProjectSetting();
                CreateGarageAssets();
                CreateRaceAssets();
                return 0;
            });
            // Registered after the Asset call, once every partial method has added its terms.
            I2.Loc.LocalizationManager.Sources["en"] = englishTerms;
        }

        /// <summary>
        /// If no part of the class implements one of these, the language drops its call in Create.
        /// </summary>
        static partial void CreateGarageAssets();
        static partial void CreateRaceAssets();

        static void CreateCars() {
            var carSlots = new List<CarDataSlot>();
            foreach (object[] row in carTable) {
                // Prices are boxed as uint (the u suffix) and stats as int, and unboxing must name
                // the exact boxed type: stats go through (int) before narrowing to ushort, and a
                // row written with another literal type throws InvalidCastException here. Sedan
                // gives price 5000 and speed 70 of a 110 limit.
                var data = new PermanentCarData {
                    price = (uint)row[1], diaprice = (uint)row[2],
                    speedDefaultVal = (ushort)(int)row[3], speedLimitVal = (ushort)(int)row[4],
                    handlingDefaultVal = (ushort)(int)row[5], handlingLimitVal = (ushort)(int)row[6],
                    brakingDefaultVal = (ushort)(int)row[7], brakingLimitVal = (ushort)(int)row[8],
                    cruisespeed = (ushort)(int)row[9], maxhitpoints = (int)row[10],
                };
                // Each slot's garage prefab is named after the car, and its specs start at the
                // car's default values.
                carSlots.Add(new CarDataSlot {
                    slotName = (string)row[0],
                    carObject = new CarObject { garageCarPrefab = CarPrefab((string)row[0]) },
                    carSpecs = new CarSpecifications(data.speedDefaultVal, data.handlingDefaultVal, data.brakingDefaultVal, false),
                    carData = data,
                });
            }
            cars.carsDataSlots = carSlots.ToArray();
            var wheels = new List<WheelDataSlot>();
            foreach (var w in wheelTable) {
                // Wheel prefabs are named like SteelWheels and their icons like SteelIcon.
                GarageWheel prefab = Make<GarageWheel>(w.name + "Wheels");
                Add<MeshRenderer>(prefab.gameObject);
                wheels.Add(new WheelDataSlot { slotName = w.name, wheelprice = w.price, wheelObject = new WheelObjects { garageWheelPrefab = prefab, wheelIconSprite = Sprite(w.name + "Icon") } });
            }
            cars.wheelsDataSlots = wheels.ToArray();
            var paints = new List<PaintDataSlot>();
            foreach (var p in paintTable) {
                // The paint prefab and the slot both hold the colour.
                GaragePaint prefab = Make<GaragePaint>(p.name + "Paint", null, x => x.paintColor = p.color);
                paints.Add(new PaintDataSlot { slotName = p.name, paintprice = p.price, paintObject = new PaintObject { garagePaintPrefab = prefab, garagePaintColor = p.color } });
            }
            cars.paintDataSlots = paints.ToArray();
            // The starting car takes the first entry of each table: Hatchback, SteelWheels and
            // WhitePaint with 60 speed, 40 handling and 40 braking, so all three tables must be
            // non-empty.
            CarDataSlot first = cars.carsDataSlots[0];
            cars.vehicleCreator = new VehicleCreatorModule(first.carObject.garageCarPrefab.name, cars.wheelsDataSlots[0].wheelObject.garageWheelPrefab.name,
                cars.paintDataSlots[0].paintObject.garagePaintPrefab.name, first.carData.speedDefaultVal, first.carData.handlingDefaultVal, first.carData.brakingDefaultVal);
        }

        // A garage car: its body renderer under a parts parent, four wheel anchors, stop lights and a collider.
        static GarageCar CarPrefab(string name) {
            GameObject root = Obj(name);
            // 1.8 wide, 1.4 high and 4.2 long, centred 0.7 up so its base sits at ground level.
            Add<BoxCollider>(root, c => { c.center = new Vector3(0, 0.7f, 0); c.size = new Vector3(1.8f, 1.4f, 4.2f); });
            Transform parts = Obj("Parts", root.transform).transform;
            MeshRenderer body = Add<MeshRenderer>(Obj("Body", parts));
            // Stop lights start inactive under Parts beside the body; CarLights on the root holds
            // them.
            GameObject stopLights = Obj("StopLights", parts, false);
            Add<CarLights>(root, l => l.carStopLights = stopLights);
            Transform Anchor(string n, float x, float z) {
                Transform t = Obj(n, root.transform).transform;
                t.localPosition = new Vector3(x, 0.35f, z);
                return t;
            }
            // Anchors sit 0.8 to each side, 1.3 forward and back and 0.35 up, passed front-left,
            // front-right, rear-left, rear-right.
            var anchors = new WheelsAnchors(Anchor("AnchorFL", -0.8f, 1.3f), Anchor("AnchorFR", 0.8f, 1.3f), Anchor("AnchorRL", -0.8f, -1.3f), Anchor("AnchorRR", 0.8f, -1.3f));
            return Add<GarageCar>(root, g => { g.wheelsAnchors = anchors; g.bodyMeshObject = body; g.partsParentTransform = parts; });
        }

        static void CreateAudio() {
            // One menu track, two race tracks and two crash clips; every other sound is a single
            // clip.
            audio.menuMusicClips = new[] { Clip("MenuMusic", 120) };
            audio.raceMusicClips = new[] { Clip("RaceMusic1", 120), Clip("RaceMusic2", 120) };
            audio.tapstart = Clip("TapStart", 0.5f);
            audio.purchaseSound = Clip("Purchase", 1);
            audio.buttonClickSound = Clip("ButtonClick", 0.2f);
            audio.upgradeClickSound = Clip("Upgrade", 0.5f);
            audio.engineSound = Clip("Engine", 3);
            audio.nitroSound = Clip("Nitro", 2);
            audio.respawnSound = Clip("Respawn", 1);
            audio.crashSounds = new[] { Clip("Crash1", 1), Clip("Crash2", 1) };
            audio.hitSound = Clip("Hit", 0.5f);
            audio.gearShiftSound = Clip("GearShift", 0.3f);
            audio.skidSound = Clip("Skid", 1);
            audio.destroyedSound = Clip("Destroyed", 2);
        }

        // The store's product ids are made from this bundle id.
        static void CreateProjectSetting() {
            MELRALIXSetting setting = ScriptableObject.CreateInstance<MELRALIXSetting>();
            setting.iapBundleID = "com.example.racinggame";
            // One settings entry, keyed ledun, holds the setting made above.
            projectSetting = Make<MELRALIXProjectSetting>("MELRALIXProjectSetting", null, s =>
                s.settings = new[] { new MELRALIXProjectSetting.LDGDProjectSettingMeta { key = "ledun", settings = setting } });
            // Also stored in the host's Resources table under its own name, so loading that
            // resource name returns this asset.
            Resources.assets["MELRALIXProjectSetting"] = projectSetting;
        }
    }
}
