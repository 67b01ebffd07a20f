// The race scene: its own data master; the camera; the containers with the lanes' spawn points, the spawn
// zone and the triggers; the race, player, tiles, traffic and input masters; music and sounds; the effects
// pool; and the race's UI (dashboard, controls, pause, continue offer, killed popup, reward doubler,
// starter pack, game over) with the scenes master and loading screen that lead out of the race.
using Assets.Source.Audio.Components;
using Assets.Source.Containers;
using Assets.Source.Game.Components;
using Assets.Source.Game.Race;
using Assets.Source.Game.Scenes;
using Assets.Source.TileControl.Master;
using Assets.Source.UI;
using Assets.Source.UI.Components;
using Assets.Source.UI.Master;
using Assets.Source.Vehicles.Components;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Kit;

namespace Host {
    /// <summary>
    /// Build creates every object at once, in an order where each object a field points at already
    /// exists when that field is set.
    /// </summary>
    public static class RaceScene {
        // The lanes' centres, as the traffic cars know them, and where traffic comes in.
        public static readonly float[] lanes = { -5f, -1.75f, 1.75f, 5f };
        /// <summary>
        /// Traffic enters at this depth: the lane points and the spawn zone sit here, and the ahead
        /// trigger is placed 150 units past it, at z 300.
        /// </summary>
        const float SpawnZ = 150;

        /// <summary>
        /// The containers come before the traffic master because its spawn points and triggers are
        /// parented under them. The race master comes before BuildUi because the UI gives it its
        /// health bar.
        /// </summary>
        public static void Build() {
            StartScene.DataMasterFor(null);
            // Make places this at the scene root as a plain object, because its namespace does not
            // start with UnityEngine.UI.
            Make<EventSystem>("EventSystem");
            GameObject camera = Obj("Main Camera");
            // Unity's Camera.main looks the camera up by this tag.
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 3, 3);
            Add<Camera>(camera);
            // The trail object is a child of the camera. Its single LineRenderer sits on its own
            // Trail child and is the one entry added to the trails list.
            Add<SpeedTrailObejct>(Obj("SpeedTrail", camera.transform), s => s.trails.Add(Add<LineRenderer>(Obj("Trail", s.transform))));

            ContainerMaster containers = Make<ContainerMaster>("Containers");
            // A local helper: each named container is an empty object under Containers.
            Transform Container(string n) => Obj(n, containers.transform).transform;
            containers.triggersContainer = Container("Triggers");
            containers.spawnPointsContainer = Container("SpawnPoints");
            containers.trafficContainer = Container("Traffic");
            containers.tilesContainer = Container("Tiles");

            TrafficMaster traffic = Make<TrafficMaster>("TrafficMaster");
            for (int i = 0; i < lanes.Length; i++) {
                GameObject point = Obj("Lane" + i, containers.spawnPointsContainer);
                // The four points share z 150 and differ only in x. For example, Lane0 is at (-5,
                // 0, 150) and Lane3 at (5, 0, 150). They are added to spawnPoints in lane order.
                point.transform.position = new Vector3(lanes[i], 0, SpawnZ);
                // The left lanes carry oncoming traffic in two-way races.
                if (i < 2) Add<BackSpawnPoint>(point); else Add<ForwardSpawnPoint>(point);
                traffic.spawnPoints.Add(point.transform);
            }
            traffic.spawnZone = Make<SpawnZone>("SpawnZone", containers.spawnPointsContainer);
            // The position is set after parenting and is a world position, so the zone stays at z
            // 150 whatever its container's transform.
            traffic.spawnZone.transform.position = new Vector3(0, 0, SpawnZ);
            // The disable triggers span 30 units across the road, one 25 units behind the origin
            // and one at z 300.
            Trigger<DisableTrigger>("DisableTriggerBehind", containers.triggersContainer, new Vector3(0, 1, -25), new Vector3(30, 6, 2));
            Trigger<DisableTrigger>("DisableTriggerAhead", containers.triggersContainer, new Vector3(0, 1, SpawnZ + 150), new Vector3(30, 6, 2));
            // Centred at x -4.5 with width 7, this box covers x from -8 to -1, which holds both
            // left lane centres, -5 and -1.75. With depth 40 it runs from z -10 to 30.
            Trigger<OppositeDirectionTrigger>("OppositeDirectionTrigger", containers.triggersContainer, new Vector3(-4.5f, 1, 10), new Vector3(7, 6, 40));

            // Every particle and flare prefab the race master uses is taken from GameAssets.
            RaceMaster race = Make<RaceMaster>("RaceMaster", null, r => {
                r.invulParticlePrefab = GameAssets.invulParticle;
                r.sparkParticlePrefab = GameAssets.sparkParticle;
                r.explodeParticlePrefab = GameAssets.explodeParticle;
                r.smokeParticlePrefab = GameAssets.smokeParticle;
                r.thrusterPrefab = GameAssets.thrusterParticle;
                r.nitroPrefab = GameAssets.nitroStreak;
                r.brakeFlarePrefab = GameAssets.brakeFlare;
                r.signalFlarePrefab = GameAssets.signalFlare;
            });
            Make<PlayerCreator>("PlayerCreator");
            // Tiles are placed under the Tiles container.
            Make<TilesMaster>("TilesMaster", null, t => t.tilesParent = containers.tilesContainer);
            // The effects pool is named Effects.
            Make<SpawnPool>("Effects", null, p => p.poolName = "Effects");

            GameObject music = Obj("RaceMusic");
            Add<AudioPlayer>(music, p => { p.playerType = AudioPlayer.PLAYER_TYPE.RACE; p.play = true; });
            GameObject sounds = Obj("AudioObject");
            // Both sources sit on the same object: one is assigned as source and the other as
            // uisource.
            Add<AudioObject>(sounds, a => { a.source = Add<AudioSource>(sounds); a.uisource = Add<AudioSource>(sounds); });

            // The canvas has no parent, so it is a root object, and all race UI below is built
            // under it.
            Transform canvas = Ui("Canvas", null).transform;
            BuildUi(canvas, race);
        }

        /// <summary>
        /// A BoxCollider is expected on the object once T is added. None is added here, so every T
        /// used with this helper must bring its own. The position is set before the component is
        /// added, and the size is set last.
        /// </summary>
        static T Trigger<T>(string name, Transform parent, Vector3 position, Vector3 size) where T : Component {
            GameObject go = Obj(name, parent);
            go.transform.position = position;
            T t = Add<T>(go);
            go.GetComponent<BoxCollider>().size = size;
            return t;
        }

        // A text with a punch animation, as the dashboard's and popups' animated labels have.
        static Text Punch(string name, Transform parent, string text = "") {
            Text t = Label(name, parent, text);
            // With autoPlay off, the punch does not start on its own.
            Add<DOTweenAnimation>(t.gameObject, a => a.autoPlay = false);
            return t;
        }

        /// <summary>
        /// Panels are hidden unless asked otherwise, and their Image gives them a background.
        /// </summary>
        static GameObject Panel(string name, Transform parent, bool active = false) {
            GameObject go = Ui(name, parent, active);
            Add<Image>(go);
            return go;
        }

        static void BuildUi(Transform canvas, RaceMaster race) {
            // UiRaceMaster is not in UnityEngine.UI, so Make puts it at the scene root and not
            // under the canvas.
            UiRaceMaster ui = Make<UiRaceMaster>("UiRaceMaster");

            GameObject dashboard = Ui("Dashboard", canvas);
            ui.dashboardPanel = dashboard;
            ui.totalScoreText = Punch("Score", dashboard.transform, "0");
            ui.speedText = Label("Speed", dashboard.transform, "0");
            ui.distanceText = Label("Distance", dashboard.transform, "0.00 KM");
            ui.timeLapseText = Label("Time", dashboard.transform, "00:00:00");
            ui.oppositeLaneMarker = Label("OppositeLane", dashboard.transform, "OPPOSITE LANE").gameObject;
            // The health bar is built on the dashboard but starts hidden.
            race.hpbar = Bar("Health", dashboard.transform);
            race.hpbar.gameObject.SetActive(false);
            GameObject combo = Ui("Combo", dashboard.transform);
            // The combo label, number and praise are children of the Combo object, and the two
            // last ones can punch.
            Add<ComboDisplay>(combo, c => {
                c.ctext = Label("ComboLabel", combo.transform, "COMBO").gameObject;
                c.cnum = Punch("ComboNumber", combo.transform).gameObject;
                c.flavor = Punch("ComboPraise", combo.transform).gameObject;
            });
            GameObject popup = Ui("ScorePopUp", dashboard.transform);
            Add<ScorePopUp>(popup, p => p.scoreTextElement = Label("Points", popup.transform));
            GameObject milestone = Ui("Milestone", dashboard.transform);
            Add<DistanceMilestone>(milestone, m => {
                m.text = Label("MilestoneText", milestone.transform).gameObject;
                m.txtlower = Label("MilestoneBonus", milestone.transform).gameObject;
            });

            ui.controlsPanel = Ui("Controls", canvas);
            // The input master is given the Controls panel's transform.
            Make<InputMaster>("InputMaster", null, i => i.controlsPanel = ui.controlsPanel.transform);
            ui.pauseMenuButton = Caption(Btn("Pause", canvas, ui, "setPause"), "PAUSE", "Caption").gameObject;

            // The garage's settings panel: its window is what the pause menu opens and the back key closes.
            ui.settingsPanel = GarageScene.SettingsPanel(canvas).settingsPanel;
            // The language panel: the one language there is, reported when chosen.
            ui.languagePanel = Panel("LanguagePanel", canvas);
            // This button has no onClick target. Its LanguageTrack component sits on the same
            // object.
            Add<LanguageTrack>(Caption(Btn("English", ui.languagePanel.transform), "English", "Caption").gameObject);
            ui.quitConfirm = Panel("QuitConfirm", canvas);
            // The unpauser starts hidden. It is a bare UI object, with no Image, unlike the
            // panels.
            ui.unpauser = Ui("Unpauser", canvas, false);
            Add<Unpauser>(ui.unpauser, u => {
                // The unpauser is given the UI master.
                u.rm = ui;
                u.txt = Punch("Countdown", ui.unpauser.transform).gameObject;
                u.txt2 = Label("GetReady", ui.unpauser.transform, "GET READY").gameObject;
            });
            ui.pauseMenuPanel = Panel("PauseMenu", canvas);
            Transform pause = ui.pauseMenuPanel.transform;
            Label("PauseTitle", pause, "PAUSED");
            // Resume gets two persistent listeners on one onClick: the first hides the pause menu
            // and the second shows the unpauser. The arguments are passed as strings.
            Button resume = Caption(Btn("Resume", pause, ui.pauseMenuPanel, "SetActive", "false"), "RESUME", "Caption");
            Wire(resume.onClick, ui.unpauser, "SetActive", "true");
            // Each of these buttons shows an inactive panel by calling SetActive with true.
            Caption(Btn("OpenSettings", pause, ui.settingsPanel, "SetActive", "true"), "SETTINGS", "Caption");
            Caption(Btn("Language", pause, ui.languagePanel, "SetActive", "true"), "LANGUAGE", "Caption");
            Caption(Btn("Quit", pause, ui.quitConfirm, "SetActive", "true"), "QUIT", "Caption");

            GameObject scenes = Obj("ScenesMaster");
            // The scenes master's loading manager is the loading screen built under this canvas.
            ScenesMaster scenesMaster = Add<ScenesMaster>(scenes, s => s.loadingManager = StartScene.LoadingScreen(canvas));
            Label("QuitQuestion", ui.quitConfirm.transform, "Leave the race?");
            // Yes loads the garage scene; No only hides the confirm panel again.
            Caption(Btn("QuitYes", ui.quitConfirm.transform, scenesMaster, "loadGarageScene"), "YES", "Caption");
            Caption(Btn("QuitNo", ui.quitConfirm.transform, ui.quitConfirm, "SetActive", "false"), "NO", "Caption");

            // The store built for the continue offer is kept so that its starter pack can be
            // handed to the UI master further down.
            AddCashPanel store = BuildContinueOffer(canvas);
            GameObject killed = Ui("KilledPopup", canvas);
            // The killed panel starts hidden, and its speed bonus and quote labels are its
            // children.
            Add<KilledPopup>(killed, k => {
                k.panel = Panel("KilledPanel", killed.transform);
                k.bonusTxt = Label("SpeedBonus", k.panel.transform).gameObject;
                k.QuoteOfTheDay = Label("Quote", k.panel.transform).gameObject;
            });

            GameObject doubler = Ui("RewardDoubler", canvas);
            Add<RewardDoubler>(doubler, d => {
                d.window = Panel("DoubleRewardWindow", doubler.transform);
                // The events are created before they are wired just below. Both the yes and the
                // no-or-expired events hide the window.
                d.onWatchYesDoFunction = new UnityEvent();
                d.onWatchNoOrExpiredDoFunction = new UnityEvent();
                Label("DoubleRewardQuestion", d.window.transform, "Double your reward?");
                d.timerbar = Bar("DoubleTimer", d.window.transform);
                Caption(Btn("DoubleYes", d.window.transform, d, "WatchYes"), "WATCH VIDEO", "Caption");
                Caption(Btn("DoubleNo", d.window.transform, d, "WatchNo"), "NO THANKS", "Caption");
                Wire(d.onWatchYesDoFunction, d.window, "SetActive", "false");
                Wire(d.onWatchNoOrExpiredDoFunction, d.window, "SetActive", "false");
            });
            // The starter pack has already been moved to the canvas by BuildContinueOffer.
            ui.starterpack = store.starterpack;
            ui.gameOverPanel = BuildGameOver(canvas, scenesMaster);
        }

        // The continue offer, with the garage's store that it opens when diamonds are short.
        static AddCashPanel BuildContinueOffer(Transform canvas) {
            GameObject offer = Ui("AccidentPreventer", canvas);
            // Both events are created in setup, so they exist when they are wired near the end of
            // this method.
            AccidentPreventer a = Add<AccidentPreventer>(offer, x => {
                x.onWatchNoOrExpiredDoFunction = new UnityEvent();
                x.onPreventAccidentDoFunction = new UnityEvent();
            });
            a.window = Panel("ContinueWindow", offer.transform);
            Transform w = a.window.transform;
            Label("ContinueQuestion", w, "Continue?");
            a.continueTimertxt = Label("ContinueTimer", w);
            a.timerbar = Bar("ContinueTimerBar", w);
            // The pay button also answers a click when it cannot be used: too few diamonds open the shop.
            GameObject pay = Ui("PayDiamonds", w);
            Add<Image>(pay);
            // The entry's callback calls PovertyTest. Its eventID is left at its default.
            var poverty = new EventTrigger.Entry();
            Wire(poverty.callback, a, "PovertyTest");
            Add<EventTrigger>(pay, t => t.triggers.Add(poverty));
            // The pay button is added after the EventTrigger on the same object. Its target
            // graphic is the Image added above, and its onClick calls PayDiamonds.
            a.paydiabtn = Add<Button>(pay, b => { b.targetGraphic = pay.GetComponent<Image>(); Wire(b.onClick, a, "PayDiamonds"); });
            a.diacost = Label("DiamondCost", pay.transform);
            a.watchvideobtn = Caption(Btn("WatchVideo", w, a, "WatchYes"), "WATCH VIDEO", "Caption");
            Caption(Btn("NoThanks", w, a, "WatchNo"), "NO THANKS", "Caption");
            Wire(a.onWatchNoOrExpiredDoFunction, a.window, "SetActive", "false");
            Wire(a.onPreventAccidentDoFunction, a.window, "SetActive", "false");
            // The whole store from the garage is built under the canvas. The offer keeps the
            // store's object and its success and fail popups.
            AddCashPanel store = GarageScene.StorePanel(canvas);
            a.cashshop = store.gameObject;
            a.successpopup = store.successpopup;
            a.failpopup = store.failpopup;
            // In the race the store's popups and its starter pack show over everything, the store open or not.
            foreach (GameObject popup in new[] { store.successpopup, store.failpopup, store.starterpack }) popup.transform.SetParent(canvas, false);
            return store;
        }

        static GameObject BuildGameOver(Transform canvas, ScenesMaster scenes) {
            // The game over panel starts hidden.
            GameObject panel = Ui("GameOverPanel", canvas, false);
            Transform p = panel.transform;
            // Each counted field is a Text that starts at 0, with a NumberAnimation on the same
            // object. The elapsed time and the total cash are plain labels without one.
            NumberAnimation Count(string n) => Add<NumberAnimation>(Label(n, p, "0").gameObject);
            Add<GameOverPanel>(panel, g => {
                g.totalScoreText = Count("TotalScore");
                g.totalDistanceText = Count("Distance");
                g.closeOvertakesCount = Count("Overtakes");
                g.keepAboveText = Count("HighSpeed");
                g.oppositeDirection = Count("OppositeDirection");
                g.timeElapsed = Label("TimeElapsed", p);
                g.otherbonus = Count("Bonus");
                g.totalDistanceRewardText = Count("DistanceCash");
                g.closeOvertakesCountRewardText = Count("OvertakesCash");
                g.keepAboveRewardText = Count("HighSpeedCash");
                g.oppositeDirectionRewardText = Count("OppositeDirectionCash");
                g.otherbonuscash = Count("BonusCash");
                g.totalCashRewardText = Label("TotalCash", p);
            });
            // Restart reloads the race scene; Garage loads the garage scene.
            Caption(Btn("Restart", p, scenes, "loadRaceScene"), "RESTART", "Caption");
            Caption(Btn("Garage", p, scenes, "loadGarageScene"), "GARAGE", "Caption");
            return panel;
        }
    }
}
