// The garage scene (also loaded as "menu"): its own data master, the orbiting camera, sounds and music,
// the garage master with its cars, and the menu canvas: splash, balances, specs bars, the control bar
// with the paint, wheel and upgrade panels, the add-cash popup, the store and the rest of the menu.
using Assets.Source.Audio.Components;
using Assets.Source.Game.Scenes;
using Assets.Source.GarageSystem;
using Assets.Source.UI;
using Assets.Source.UI.Base;
using Assets.Source.UI.Components;
using Assets.Source.UI.Master;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Kit;

namespace Host {
    /// <summary>
    /// Builds the garage scene entirely from code; Build is registered as the builder for both
    /// garage and menu.
    /// </summary>
    public static class GarageScene {
        /// <summary>
        /// Order matters: data master, event system, camera, audio and garage master first, then
        /// the canvas and its panels, with the store as the first panel and the menu last.
        /// </summary>
        public static void Build() {
            // This scene's own data master, made through the start scene's helper before anything
            // else.
            StartScene.DataMasterFor(null);
            Make<EventSystem>("EventSystem");
            GameObject camera = Obj("Main Camera");
            // Tagged MainCamera so Camera.main finds it.
            camera.tag = "MainCamera";
            Add<Camera>(camera);
            Add<OrbitalCamera>(camera);
            GameObject audio = Obj("AudioObject");
            // One object holds two audio sources, one for source and one for uisource.
            Add<AudioObject>(audio, a => { a.source = Add<AudioSource>(audio); a.uisource = Add<AudioSource>(audio); });
            Make<AudioPlayer>("MenuMusic", null, m => m.play = true);
            GarageMaster garage = Make<GarageMaster>("GarageMaster");

            Transform canvas = Ui("Canvas", null).transform;
            Add<GraphicRaycaster>(canvas.gameObject);
            Add<CanvasTracker>(canvas.gameObject);
            // The panel list starts empty; the store is added first in Build, so it is
            // ui.panels[0], which Menu relies on to find it.
            UiMaster ui = Add<UiMaster>(canvas.gameObject, u => { u.rootPanel = canvas.gameObject; u.panels = new List<BasePanel>(); });
            GameObject cash = Ui("CashPanel", canvas);
            Add<CashPanel>(cash, c => {
                c.cashText = Label("CashText", cash.transform);
                c.diaText = Label("DiamondsText", cash.transform);
            });

            GameObject garagePanel = Ui("GaragePanel", canvas, false);
            GameObject splash = Ui("SplashPanel", canvas, false);
            // Tap to start hides the splash, then shows the garage panel, then plays the tap
            // sound, listeners running in that order.
            Button tap = Caption(Btn("TapToStart", splash.transform, splash, "SetActive", "false"), "Tap to start");
            Wire(tap.onClick, garagePanel, "SetActive", "true");
            Wire(tap.onClick, audio.GetComponent<AudioObject>(), "playTapSound");
            garage.splashPanel = splash;
            ui.splashPanel = splash;
            ui.garagePanel = garagePanel;

            // The control bar must exist before Menu runs, since Menu finds ControlPanel and its
            // Play button by name.
            SpecsBars(garagePanel.transform);
            ControlBar(garagePanel.transform, ui, garage);

            // The store must be the first panel added, before Menu adds the game type and location
            // panels.
            ui.panels.Add(StorePanel(canvas));
            ui.popupPanel = AddCashPopUp(canvas);
            Menu(canvas, ui, splash, garagePanel);
        }

        // The menu beside the garage: race setup, settings, store, daily and free rewards, rating,
        // back and quit, the daily reminder and the language button.
        static void Menu(Transform canvas, UiMaster ui, GameObject splash, GameObject garagePanel) {
            ScenesMaster scenes = Make<ScenesMaster>("ScenesMaster");
            // Found by name under the garage panel; if ControlBar renames it, this is null and the
            // Play lookup below throws.
            Transform controls = garagePanel.transform.Find("ControlPanel");

            GameObject mode = Ui("GameTypePanel", canvas);
            GameObject location = Ui("LocationPanel", canvas);
            GameTypePanel types = Add<GameTypePanel>(mode, g => {
                g.highestScoreOneWayText = Label("BestOneWay", mode.transform);
                g.highestScoreTwoWaysText = Label("BestTwoWays", mode.transform);
            });
            LocationPanel worlds = Add<LocationPanel>(location);
            // Each game type button selects its type, hides the type panel and shows the location
            // panel.
            foreach (var (name, method) in new[] { ("OneWay", "selectGameTypeOneWay"), ("TwoWays", "selectGameTypeTwoWays") }) {
                Button b = Caption(Btn(name, mode.transform, types, method), name);
                Wire(b.onClick, mode, "SetActive", "false");
                Wire(b.onClick, location, "SetActive", "true");
            }
            // Each world button chooses its location first and only then starts the game, because
            // the button's own method is wired before Wire adds startGame.
            foreach (var (name, method) in new[] { ("WorldA", "chooseLocationWorldA"), ("WorldB", "chooseLocationWorldB") })
                Wire(Caption(Btn(name, location.transform, worlds, method), name).onClick, ui, "startGame");
            ui.panels.Add(types);
            ui.panels.Add(worlds);
            // PLAY has no other listener; it only opens the game type panel.
            Wire(controls.Find("Play").GetComponent<Button>().onClick, mode, "SetActive", "true");
            scenes.loadingManager = StartScene.LoadingScreen(canvas);

            SettingsPanel settings = SettingsPanel(canvas);
            Caption(Btn("OpenSettings", garagePanel.transform, settings.settingsPanel, "SetActive", "true"), "SETTINGS");
            // The store is found as panel 0, which holds only while it is added before every other
            // panel.
            GameObject store = ui.panels[0].gameObject;
            Caption(Btn("OpenStore", garagePanel.transform, store, "SetActive", "true"), "STORE");
            DailyRewards(canvas);
            GameObject free = FreeRewards(canvas);
            Caption(Btn("OpenFreeRewards", garagePanel.transform, free, "SetActive", "true"), "FREE");

            // The rating panel starts hidden; its references sit on a separate active object, so
            // they stay reachable while the panel is hidden.
            GameObject rating = Ui("RatingPanel", canvas, false);
            Add<AskForRatingReferences>(Obj("AskForRatingReferences", canvas), r => r.panel = rating);
            AskForRatingFunctions functions = Add<AskForRatingFunctions>(rating);
            Label("Message", rating.transform, "Enjoying the game? Rate it!");
            // Rate opens the link, then marks never to ask again, then closes; Never skips the
            // link; Later only closes, without NeverShowAgain.
            Button rate = Caption(Btn("RateNow", rating.transform, functions, "OpenUrl"), "Rate");
            Wire(rate.onClick, functions, "NeverShowAgain");
            Wire(rate.onClick, rating, "SetActive", "false");
            Wire(Caption(Btn("NeverAsk", rating.transform, functions, "NeverShowAgain"), "Never").onClick, rating, "SetActive", "false");
            Caption(Btn("Later", rating.transform, rating, "SetActive", "false"), "Later");

            GameObject quit = Ui("QuitPanel", canvas, false);
            // The quit panel scales in and out through its tween.
            PanelTweenAnimation tween = Add<PanelTweenAnimation>(quit, t => {
                t.In = t.useScaleIn = t.Out = t.useScaleOut = true;
                // An inspector keeps every event field, empty when nothing is wired.
                (t.OnEnableDo, t.OnCompleteIn, t.OnCompleteOut) = (new UnityEvent(), new UnityEvent(), new UnityEvent());
            });
            Label("Message", quit.transform, "Quit the game?");
            Caption(Btn("QuitYes", quit.transform, scenes, "quitGame"), "Yes");
            // No closes through the tween's DoGameObjectDisable instead of SetActive, so the panel
            // leaves through its out animation.
            Caption(Btn("QuitNo", quit.transform, tween, "DoGameObjectDisable"), "No");
            // Back on the garage panel knows the type, location and quit panels; on the splash,
            // back knows only the quit panel.
            Add<BackButtonHandle>(garagePanel, b => { b.modePanel = mode; b.locationPanel = location; b.quitPanel = quit; });
            Add<BackToQuit>(splash, b => b.quitpanel = quit);
            // The language button is captioned English and carries LanguageTrack.
            Add<LanguageTrack>(Caption(Btn("Language", garagePanel.transform), "English").gameObject);
            // Last, so the daily rewards read the previous session's time before it stamps this one.
            Make<MainMenu>("MainMenu");
        }

        // Music and effects volume with their buttons, the quality and control toggles, and the notice
        // shown while a quality level is applied; the window opens inactive. Also used by the race scene.
        public static SettingsPanel SettingsPanel(Transform parent) {
            // The root stays active and the window inside it opens and closes; Close hides only
            // the window.
            GameObject root = Ui("Settings", parent);
            GameObject window = Ui("SettingsWindow", root.transform);
            Transform w = window.transform;
            SettingsPanel panel = Add<SettingsPanel>(root, s => {
                s.settingsPanel = window;
                s.musicLevelSlider = Bar("MusicVolume", w);
                s.soundLevelSlider = Bar("SoundVolume", w);
                s.applyChangesPanel = Label("ApplyingChanges", w, "Applying changes...").gameObject;
            });
            // Buttons whose names end in Up get a + caption and the others −; each calls its
            // volume method on the panel.
            foreach (var (name, method) in new[] { ("MusicDown", "MusicLower"), ("MusicUp", "MusicRise"), ("SoundDown", "SoundFxLower"), ("SoundUp", "SoundFxRise") })
                Caption(Btn(name, w, panel, method), name.EndsWith("Up") ? "+" : "-");
            // Each toggle joins a group, so only one choice per group can be on, and reports its
            // changes to the named panel method.
            Toggle Option(string name, ToggleGroup group, string method) {
                Toggle t = Tick(name, w);
                t.group = group;
                Wire(t.onValueChanged, panel, method);
                return t;
            }
            // Quality and control type are separate groups, so a quality choice never switches off
            // a control choice.
            ToggleGroup quality = Add<ToggleGroup>(Ui("Quality", w));
            panel.toggleGFXQualityLow = Option("QualityLow", quality, "OnGFXQualityLowToggleChanged");
            panel.toggleGFXQualityMedium = Option("QualityMedium", quality, "OnGFXQualityMediumToggleChanged");
            panel.toggleGFXQualityHigh = Option("QualityHigh", quality, "OnGFXQualityHighToggleChanged");
            ToggleGroup control = Add<ToggleGroup>(Ui("Control", w));
            panel.toggleControlTypeButton = Option("ControlButtons", control, "OnControlTypeButtonToggleChanged");
            panel.toggleControlTypeTilt = Option("ControlTilt", control, "OnControlTypeTiltToggleChanged");
            Caption(Btn("CloseSettings", w, window, "SetActive", "false"), "Close");
            return panel;
        }

        // Seven day slots (claimable, taken or grey, each with its amount) and the claim popup with
        // the claimed currency's icon; claiming hides the rewards.
        static void DailyRewards(Transform canvas) {
            // The rewards panel starts active and its claim popup hidden.
            GameObject rewards = Ui("DailyRewards", canvas);
            GameObject popup = Ui("DailyClaimPopup", canvas, false);
            DailyRewards daily = Add<DailyRewards>(rewards, d => {
                d.claimpopup = popup;
                d.popuptext = Label("Amount", popup.transform);
                d.claimDailyRewardReferences = Add<ClaimDailyRewardReferences>(popup, c => {
                    c.cashIcon = Icon("CashIcon", popup.transform, "Cash");
                    c.diamondIcon = Icon("DiamondIcon", popup.transform, "Diamond");
                });
                // One slot per entry of GameData.rewardCashValues; the array is only sized here
                // and filled in the loop below, because each slot's Claim button needs daily to
                // exist.
                d.dailyRewardSlots = new DailyRewardSlot[GameData.rewardCashValues.Length];
            });
            Caption(Btn("CloseDailyClaim", popup.transform, popup, "SetActive", "false"), "OK");
            for (int i = 0; i < daily.dailyRewardSlots.Length; i++) {
                // Slots are named Day1, Day2 and onwards.
                Transform slot = Ui("Day" + (i + 1), rewards.transform).transform;
                daily.dailyRewardSlots[i] = Add<DailyRewardSlot>(slot.gameObject, d => {
                    d.activeGroup = Ui("Claimable", slot);
                    d.txtActiveAmount = Label("Amount", d.activeGroup.transform);
                    // Claim calls ClickedClaim, then hides the whole rewards panel.
                    Wire(Caption(Btn("Claim", d.activeGroup.transform, daily, "ClickedClaim"), "Claim").onClick, rewards, "SetActive", "false");
                    // Of each slot's three groups only Claimable starts active; Later and Taken
                    // start hidden.
                    d.disabledGroup = Ui("Later", slot, false);
                    d.txtDisabledAmount = Label("Amount", d.disabledGroup.transform);
                    d.activeDoneGroup = Label("Taken", slot, "Taken").gameObject;
                    d.activeDoneGroup.SetActive(false);
                });
            }
        }

        // The free click with its countdown, the video reward and the two social rewards with their
        // ticks, and their claim dialog; the panel opens inactive.
        static GameObject FreeRewards(Transform canvas) {
            GameObject panel = Ui("FreeRewardsPanel", canvas, false);
            Transform p = panel.transform;
            // The claim dialog is a child of the canvas, not of the panel, so closing the panel
            // leaves it showing.
            CashDiamondPopup dialog = ClaimPopup("FreeClaimDialog", canvas);
            FreeRewardsManager free = Add<FreeRewardsManager>(panel, f => { f.claimdialog = dialog.gameObject; f.cashDiamondPopup = dialog; });
            (GameObject, Text, Text) Reward(string name, string method) {
                Button b = Btn(name, p, free, method);
                return (b.gameObject, Label("Cash", b.transform), Label("Diamonds", b.transform));
            }
            (free.freeclickBtn, free.freeclickCash, free.freeclickDiamonds) = Reward("FreeClick", "ClaimFreeClick");
            // The free click alone also gets a Claim caption and a timer label.
            free.freeclickclaimtext = Label("Claim", free.freeclickBtn.transform, "Claim");
            free.freeclicktimer = Label("Timer", free.freeclickBtn.transform);
            (free.rewardvideoBtn, free.rewardvideoCash, free.rewardvideoDiamonds) = Reward("Video", "ClaimVideo");
            (free.facebookBtn, free.facebookCash, free.facebookDiamonds) = Reward("Facebook", "ClaimFacebook");
            (free.twitterBtn, free.twitterCash, free.twitterDiamonds) = Reward("Twitter", "ClaimTwitter");
            // Both ticks start hidden.
            free.fbtick = Icon("FacebookTick", p, "Tick");
            free.fbtick.SetActive(false);
            free.twittick = Icon("TwitterTick", p, "Tick");
            free.twittick.SetActive(false);
            Caption(Btn("CloseFreeRewards", p, panel, "SetActive", "false"), "Close");
            return panel;
        }

        // A popup showing what was granted: cash, diamonds, everything unlocked, double rewards or
        // the starter pack.
        static CashDiamondPopup ClaimPopup(string name, Transform parent) {
            // Starts hidden; each group inside starts active.
            GameObject popup = Ui(name, parent, false);
            Transform t = popup.transform;
            CashDiamondPopup claim = Add<CashDiamondPopup>(popup, c => {
                c.cashGroup = Ui("CashGroup", t);
                c.txtCashAmount = Label("Amount", c.cashGroup.transform);
                c.diamondGroup = Ui("DiamondGroup", t);
                c.txtDiamondAmount = Label("Amount", c.diamondGroup.transform);
                c.unlockGroup = Label("UnlockAllGroup", t, "Everything unlocked").gameObject;
                c.doubleRewardGroup = Label("DoubleRewardGroup", t, "Rewards doubled for ever").gameObject;
                c.starterPackGroup = Label("StarterPackGroup", t, "Starter pack").gameObject;
            });
            // The close button's name includes the popup's, so CloseSuccessPopup and
            // CloseFreeClaimDialog stay distinct for name lookups.
            Caption(Btn("Close" + name, t, popup, "SetActive", "false"), "OK");
            return claim;
        }

        // The speed, handling and braking bars (fill, limit marker, value) and the top speed.
        static void SpecsBars(Transform parent) {
            GameObject specs = Ui("SpecsBarPanel", parent);
            Add<SpecsBarPanel>(specs, s => {
                (RectTransform, Slider, Slider, Text) BarOf(string name) {
                    Transform bar = Ui(name, specs.transform).transform;
                    return ((RectTransform)bar, Bar("Fill", bar), Bar("Marker", bar), Label("Value", bar));
                }
                (s.speedBarParent, s.speedFillSlider, s.speedMarkerSlider, s.speedBarValueText) = BarOf("SpeedBar");
                (s.handlingBarParent, s.handlingFillSlider, s.handlingMarkerSlider, s.handlingBarValueText) = BarOf("HandlingBar");
                (s.brakingBarParent, s.brakingFillSlider, s.brakingMarkerSlider, s.brakingBarValueText) = BarOf("BrakingBar");
                // Two speed texts, MaxSpeed and TopSpeed, separate from the three bars.
                s.txtMaxSpeed = Label("MaxSpeed", specs.transform);
                s.txtMaxSpeedForLT = Label("TopSpeed", specs.transform);
            });
        }

        // Previous and next car, play or buy, the car's unlock panel, and the navigation panel with the
        // tabs of the paint, wheel and upgrade panels.
        static void ControlBar(Transform parent, UiMaster ui, GarageMaster garage) {
            GameObject bar = Ui("ControlPanel", parent);
            ControlPanel control = Add<ControlPanel>(bar);
            // Previous and next pass −1 and 1 to switchCar as string arguments; each button's
            // image is kept beside it.
            control.prevCarButton = Caption(Btn("PrevCar", bar.transform, ui, "switchCar", "-1"), "<");
            control.prevCarButtonImage = control.prevCarButton.image;
            control.nextCarButton = Caption(Btn("NextCar", bar.transform, ui, "switchCar", "1"), ">");
            control.nextCarButtonImage = control.nextCarButton.image;
            // Play gets no listener here; Menu wires it to the game type panel.
            control.playButton = Caption(Btn("Play", bar.transform), "PLAY");
            control.playButtonImage = control.playButton.image;
            // Buy has no caption; its unlock price label sits inside it.
            control.buyButton = Btn("Buy", bar.transform);
            Add<BuyButton>(control.buyButton.gameObject);
            control.txtUnlockPrice = Label("UnlockPrice", control.buyButton.transform);

            control.unlockPanel = Ui("UnlockPanel", bar.transform);
            Button buyCar = Btn("BuyCar", control.unlockPanel.transform);
            // BuyCarButton gets a combined price label, separate cash and diamond labels, and
            // icons for cash, diamonds and both.
            Add<BuyCarButton>(buyCar.gameObject, b => {
                b.priceText = Label("Price", buyCar.transform);
                b.priceTextL = Label("PriceCash", buyCar.transform);
                b.priceTextR = Label("PriceDiamonds", buyCar.transform);
                b.icocash = Icon("CashIcon", buyCar.transform, "Cash");
                b.icodia = Icon("DiamondIcon", buyCar.transform, "Diamond");
                b.icocashdiaboth = Icon("CashAndDiamondIcon", buyCar.transform, "CashAndDiamond");
            });

            control.navigationPanel = Ui("NavigationPanel", bar.transform);
            Transform nav = control.navigationPanel.transform;
            GameObject paints = Ui("PaintPanel", nav, false);
            // The paint panel spawns its buttons and updates their locks itself, so no buttons are
            // built for it here.
            Add<PaintPanel>(paints, p => { p.panelType = BasePanel.PANEL_TYPE.PAINT; p.useSpawnButtons = true; p.useUpdateLockedButton = true; });
            GameObject wheels = WheelPanel(nav, garage);
            GameObject upgrades = UpgradePanel(nav, garage);
            GameObject[] tabs = { paints, wheels, upgrades };
            foreach (GameObject shown in tabs) {
                // Tab names and captions come from the panel names: PaintPanel gives PaintTab
                // captioned PAINTS.
                Button tab = Caption(Btn(shown.name.Replace("Panel", "Tab"), nav), shown.name.Replace("Panel", "").ToUpper() + "S");
                // Each tab sets the active state of all three panels, passing True only for its
                // own, so one click leaves exactly one panel shown.
                foreach (GameObject panel in tabs) Wire(tab.onClick, panel, "SetActive", (panel == shown).ToString());
            }
        }

        // A button a wheel pack, each with its lock icon.
        static GameObject WheelPanel(Transform parent, GarageMaster garage) {
            GameObject panel = Ui("WheelPanel", parent, false);
            Add<WheelPanelNew>(panel);
            for (int i = 0; i < GameAssets.cars.wheelsDataSlots.Length; i++) {
                // Buttons Wheel0, Wheel1 and onwards pass their index to DoWheelSelect as a string
                // and are captioned with the slot name; the wheel slots must already exist in the
                // cars container.
                Button b = Caption(Btn("Wheel" + i, panel.transform, garage, "DoWheelSelect", i.ToString()), GameAssets.cars.wheelsDataSlots[i].slotName);
                Add<UpdateWheelLockIcon>(Icon("Lock", b.transform, "Lock"), u => u.wheelIndex = i);
            }
            return panel;
        }

        // Price and increment of the next speed, handling and braking level, with their buttons.
        static GameObject UpgradePanel(Transform parent, GarageMaster garage) {
            GameObject panel = Ui("UpgradePanel", parent, false);
            // The speed row calls DoUpgradePower; handling and braking call methods named after
            // them.
            Add<UpgradePanelNew>(panel, u => {
                (Button, Text, Text) Row(string name, string method) {
                    Button b = Btn(name, panel.transform, garage, method);
                    return (b, Label("Price", b.transform), Label("Increment", b.transform));
                }
                (u.btnSpeedUpgrade, u.txtSpeedUpgradePrice, u.txtSpeedIncrement) = Row("UpgradeSpeed", "DoUpgradePower");
                (u.btnHandlingUpgrade, u.txtHandlingUpgradePrice, u.txtHandlingIncrement) = Row("UpgradeHandling", "DoUpgradeHandling");
                (u.btnBrakingUpgrade, u.txtBrakingUpgradePrice, u.txtBrakingIncrement) = Row("UpgradeBraking", "DoUpgradeBraking");
            });
            return panel;
        }

        // The popup saying what a refused purchase lacks: confirm opens the store, cancel closes it.
        static GameObject AddCashPopUp(Transform parent) {
            GameObject popup = Ui("PopUpAddCash", parent, false);
            Add<PopUpAddCash>(popup, p => {
                p.popUpMessageText = Label("Message", popup.transform);
                // Confirm hides the popup; ConfirmButton is added to it afterwards, read back from
                // the field set here.
                p.confirmButton = Caption(Btn("Confirm", popup.transform, popup, "SetActive", "false"), "Add cash");
            });
            Add<ConfirmButton>(popup.GetComponent<PopUpAddCash>().confirmButton.gameObject);
            // Cancel hides the popup too and carries CancelButton.
            Add<CancelButton>(Caption(Btn("Cancel", popup.transform, popup, "SetActive", "false"), "Cancel").gameObject);
            return popup;
        }

        // The store: an item a button, the success popup with what was granted, the fail popup and the
        // starter pack offer; it opens inactive. Also used by the race scene.
        public static AddCashPanel StorePanel(Transform parent) {
            GameObject store = Ui("StorePanel", parent, false);
            AddCashPanel panel = Add<AddCashPanel>(store, s => s.panelType = BasePanel.PANEL_TYPE.MISC);
            // Each button is Buy plus the item and calls request plus the item: BuyBigDia calls
            // requestBigDia.
            foreach (string item in new[] { "SmallCash", "MediumCash", "BigCash", "SmallDia", "MediumDia", "BigDia", "UnlockAll", "PermaDouble" })
                Caption(Btn("Buy" + item, store.transform, panel, "request" + item), item);
            // The store's close buttons get no caption.
            Btn("CloseStore", store.transform, store, "SetActive", "false");

            // The success popup is a child of the store, so closing the store hides it too; the
            // same object serves as successpopup.
            panel.cashDiamondPopup = ClaimPopup("SuccessPopup", store.transform);
            panel.successpopup = panel.cashDiamondPopup.gameObject;
            // The fail popup starts hidden inside the store, with its message and close button.
            panel.failpopup = Ui("FailPopup", store.transform, false);
            Label("Message", panel.failpopup.transform, "The purchase did not go through.");
            Btn("CloseFail", panel.failpopup.transform, panel.failpopup, "SetActive", "false");

            // The starter pack offer starts hidden; its buy button calls requestStarterPack.
            panel.starterpack = Ui("StarterPack", store.transform, false);
            Button buy = Btn("BuyStarterPack", panel.starterpack.transform, panel, "requestStarterPack");
            Add<BuyNowStarterPackLabel>(Label("Label", buy.transform).gameObject);
            Btn("CloseStarterPack", panel.starterpack.transform, panel.starterpack, "SetActive", "false");
            return panel;
        }
    }
}
