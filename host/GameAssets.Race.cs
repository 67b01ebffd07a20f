// The race's assets: the tiles of two worlds, the traffic cars, the controls prefabs, the effects and
// flares, the race's game data and the project's physics layers.
using Assets.Source.InputControl.Base;
using Assets.Source.InputControl.Components;
using Assets.Source.InputSystem.Components;
using Assets.Source.TileControl.Base;
using Assets.Source.TileControl.Components;
using Assets.Source.TileControl.Tiles;
using Assets.Source.Vehicles.Components;
using Assets.Source.Vehicles.TrafficCars;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static Host.Kit;

namespace Host {
    public static partial class GameAssets {
        // Layers of the project: the player's car, traffic, spawn zones and the opposite-lane trigger.
        public const int PlayerLayer = 10, TrafficLayer = 13, OppositeLaneLayer = 16;
        /// <summary>
        /// A tile spans 50 along z: its connection point and exit trigger sit at z = 50 and its
        /// edge point at x = 6.5 halfway along, so the trigger, twice the edge wide, covers 13
        /// units of road.
        /// </summary>
        public const float TileLength = 50, RoadEdge = 6.5f;

        // The race's effects, for the race master and the "Effects" pool.
        public static GameObject invulParticle, sparkParticle, explodeParticle, smokeParticle, thrusterParticle, nitroStreak, brakeFlare, signalFlare;

        /// <summary>
        /// Fills the race's fields of the shared containers; Create runs it after the cars and
        /// garage assets. Each world gets two tile prefabs, and traffic gets a sedan at fixed speed
        /// and a van at random speed. The layer loop leaves the trigger layer touching only the
        /// player's layer; the trigger layer ignores even itself.
        /// </summary>
        static partial void CreateRaceAssets() {
            game.tilesWorldA_Prefabs = new BaseTile[] { Tile<GrassTile>("GrassTile1"), Tile<GrassTile>("GrassTile2") };
            game.tilesWorldB_Prefabs = new BaseTile[] { Tile<DesertTile>("DesertTile1"), Tile<DesertTile>("DesertTile2") };
            game.translateSpeed = 4;
            game.brakingAmplifierValue = 12;
            game.trafficPoolSize = 20;
            traffic.trafficCars.Add(TrafficCarPrefab("TrafficSedan", false));
            traffic.trafficCars.Add(TrafficCarPrefab("TrafficVan", true));
            // Only the buttons controls get steer buttons; the accelerometer controls get gas,
            // brake, horn and nitro alone.
            settings.buttonsControls = Controls<ButtonsControls>("ButtonsControls", true);
            settings.accelerometerControls = Controls<AccelerometerControls>("AccelerometerControls", false);
            CreateEffects();
            // The opposite-lane trigger meets only the player's car.
            for (int layer = 0; layer < 32; layer++)
                if (layer != PlayerLayer) Physics.IgnoreLayerCollision(OppositeLaneLayer, layer);
            // These terms reach localization only when Create registers englishTerms as the
            // English source, after all assets are made.
            englishTerms["GAME/GOOD"] = "GOOD";
            englishTerms["GAME/GREAT"] = "GREAT";
            englishTerms["GAME/AWESOME"] = "AWESOME";
            englishTerms["GAME/AMAZING"] = "AMAZING";
            englishTerms["GAME/SPEND"] = "SPEND";
            englishTerms["GAME/QUOTE1"] = "Speed is a state of mind.";
            englishTerms["GAME/QUOTE2"] = "The road always wins in the end.";
            englishTerms["GAME/QUOTE3"] = "Brakes are for the careful.";
            englishTerms["GAME/QUOTE4"] = "Every crash is a lesson.";
        }

        // A road tile: its road, the connection point at its far end, the road's edge and the trigger
        // that reports it once the player has passed its end.
        static BaseTile Tile<T>(string name) where T : BaseTile {
            GameObject root = Obj(name);
            Add<MeshRenderer>(Obj("Road", root.transform));
            Transform connection = Obj("ConnectionPoint", root.transform).transform;
            connection.localPosition = new Vector3(0, 0, TileLength);
            Transform edge = Obj("EdgePoint", root.transform).transform;
            edge.localPosition = new Vector3(RoadEdge, 0, TileLength / 2);
            GameObject trigger = Obj("TilesTrigger", root.transform);
            trigger.transform.localPosition = new Vector3(0, 0, TileLength);
            // The trigger is told the tile's root so it can report the whole tile, not just
            // itself.
            Add<TilesTrigger>(trigger, t => t.rootGameObject = root);
            // The BoxCollider is read back from the trigger after TilesTrigger is added and sized
            // 13 wide, 4 high and 1 deep across the road.
            trigger.GetComponent<BoxCollider>().size = new Vector3(2 * RoadEdge, 4, 1);
            // The tile component comes last, wired to the connection and edge points already
            // placed.
            return Add<T>(root, t => { t.tileConnectionPoint = connection; t.edgePoint = edge; });
        }

        // A traffic car: body, overtake trigger, brake and turn lights, four wheels.
        static TrafficCar TrafficCarPrefab(string name, bool randomSpeed) {
            GameObject root = Obj(name);
            // Tag and traffic layer go on the root, which also holds the body collider.
            root.tag = "TrafficCarTag";
            root.layer = TrafficLayer;
            Add<BoxCollider>(root, c => { c.center = new Vector3(0, 0.7f, 0); c.size = new Vector3(1.6f, 1.4f, 4.2f); });
            GameObject meshes = Obj("Meshes", root.transform);
            Add<MeshRenderer>(meshes);
            GameObject overtake = Obj("OvertakeModule", root.transform);
            // The overtake collider is 7 wide against the body's 1.6, so it reaches well past the
            // car's sides.
            Add<BoxCollider>(overtake, c => { c.center = new Vector3(0, 0.7f, 0); c.size = new Vector3(7f, 1.4f, 4f); });
            Add<OvertakeTrigger>(overtake);
            GameObject brakeLights = Obj("BrakeLights", root.transform);
            Obj("BrakeLightL", brakeLights.transform);
            Obj("BrakeLightR", brakeLights.transform);
            GameObject left = Obj("LeftTurnLight", root.transform), right = Obj("RightTurnLight", root.transform);
            TrafficCar car = Add<TrafficCar>(root, t => {
                t.meshesRootObject = meshes;
                t.isDrivingSpeedRandom = randomSpeed;
                t.overtakeModule = overtake;
                t.carBrakeLights = brakeLights;
                t.carLeftTurnLight = left;
                t.carRightTurnLight = right;
            });
            // Wheels are appended front-left, front-right, rear-left, rear-right, each using its
            // own transform as root.
            foreach (string w in new[] { "WheelFL", "WheelFR", "WheelRL", "WheelRR" })
                car.wheels.Add(Add<WheelObject>(Obj(w, root.transform), x => x.rootTransform = x.transform));
            Add<Knockback>(root);
            return car;
        }

        // The on-screen controls: gas, brake, horn and nitro (with its bar), and with buttons the two
        // steer buttons with their touch regions.
        static BaseControlsContainer Controls<T>(string name, bool steerButtons) where T : BaseControlsContainer {
            GameObject root = Ui(name, null);
            // Each control is a button at a canvas position, a ClickableRegion child that the host
            // centres held touches on, and the UIButton the controls container refers to.
            UIButton Control(string n, float x, float y) {
                Button b = Btn(n, root.transform);
                ((RectTransform)b.transform).anchoredPosition = new Vector2(x, y);
                Add<ClickableRegion>(Ui("ClickableRegion", b.transform));
                return Add<UIButton>(b.gameObject);
            }
            T controls = Add<T>(root);
            // Steer left and right sit bottom-left at x −500 and −300; brake and gas bottom-right
            // at 300 and 500; horn at the centre; nitro above gas at y −50.
            if (steerButtons) {
                controls.steerLeftButton = Control("SteerLeft", -500, -250);
                controls.steerRightButton = Control("SteerRight", -300, -250);
            }
            controls.brakeButton = Control("Brake", 300, -250);
            controls.gasButton = Control("Gas", 500, -250);
            controls.hornButton = Control("Horn", 0, -250);
            controls.nitroButton = Control("Nitro", 500, -50);
            // The nitro bar is a child of the nitro button, and its ending tween doesn't play by
            // itself. Colours: green ready, yellow while on, red while cooling down.
            GameObject bar = Ui("NitroBar", controls.nitroButton.transform);
            Add<Image>(bar);
            DOTweenAnimation ending = Add<DOTweenAnimation>(Ui("NitroEndingEffect", bar.transform), a => a.autoPlay = false);
            Add<NitroReference>(bar, r => {
                r.nitroProgressBarImage = bar.GetComponent<Image>();
                r.endingEffect = ending;
                r.nitroReadyColor = Color.green;
                r.nitroOnColor = Color.yellow;
                r.nitroCoolingDownColor = Color.red;
            });
            return controls;
        }

        static void CreateEffects() {
            // Each effect is a particle system; a positive life adds TimedLife with that lifespan,
            // and follow adds a TransformConstraint with persistLifespan 1. Life 0 adds no
            // TimedLife, as for smoke, thruster and nitro streak.
            GameObject Effect(string n, float life, bool follow) {
                GameObject go = Obj(n);
                Add<ParticleSystem>(go);
                if (life > 0) Add<TimedLife>(go, t => t.lifespan = life);
                if (follow) Add<TransformConstraint>(go, t => t.persistLifespan = 1);
                return go;
            }
            invulParticle = Effect("InvulnerabilityEffect", 3.5f, false);
            sparkParticle = Effect("SparkEffect", 1, false);
            explodeParticle = Effect("ExplosionEffect", 3, true);
            smokeParticle = Effect("SmokeEffect", 0, true);
            // Smoke holds a fast and a slow particle system as children, both handed to
            // SmokeSpeedChooser.
            Add<SmokeSpeedChooser>(smokeParticle, s => {
                s.pfast = Add<ParticleSystem>(Obj("FastSmoke", smokeParticle.transform));
                s.pslow = Add<ParticleSystem>(Obj("SlowSmoke", smokeParticle.transform));
            });
            thrusterParticle = Effect("ThrusterEffect", 0, true);
            Add<EllipsoidParticleEmitter>(thrusterParticle);
            nitroStreak = Effect("NitroStreakEffect", 0, false);
            // The flares are bare objects; nothing is added to them.
            brakeFlare = Obj("BrakeFlare");
            signalFlare = Obj("SignalFlare");
        }
    }
}
