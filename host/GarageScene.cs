// The garage scene (also loaded as "menu"): its own data master, the orbiting camera, the garage master
// with its cars, and the menu canvas: splash, balances, specs bars, the control bar with the paint,
// wheel and upgrade panels, the add-cash popup and the store.
using Assets.Source.Audio.Components;
using Assets.Source.GarageSystem;
using Assets.Source.UI;
using Assets.Source.UI.Base;
using Assets.Source.UI.Components;
using Assets.Source.UI.Master;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Kit;

namespace Host {
    public static class GarageScene {
        public static void Build() {
            StartScene.DataMasterFor(null);
            Make<EventSystem>("EventSystem");
            GameObject camera = Obj("Main Camera");
            camera.tag = "MainCamera";
            Add<Camera>(camera);
            Add<OrbitalCamera>(camera);
            GameObject audio = Obj("AudioObject");
            Add<AudioObject>(audio, a => { a.source = Add<AudioSource>(audio); a.uisource = Add<AudioSource>(audio); });
            GarageMaster garage = Make<GarageMaster>("GarageMaster");

            Transform canvas = Ui("Canvas", null).transform;
            Add<GraphicRaycaster>(canvas.gameObject);
            Add<CanvasTracker>(canvas.gameObject);
            UiMaster ui = Add<UiMaster>(canvas.gameObject, u => { u.rootPanel = canvas.gameObject; u.panels = new List<BasePanel>(); });
            GameObject cash = Ui("CashPanel", canvas);
            Add<CashPanel>(cash, c => {
                c.cashText = Label("CashText", cash.transform);
                c.diaText = Label("DiamondsText", cash.transform);
            });

            GameObject garagePanel = Ui("GaragePanel", canvas, false);
            GameObject splash = Ui("SplashPanel", canvas, false);
            Button tap = Caption(Btn("TapToStart", splash.transform, splash, "SetActive", "false"), "Tap to start");
            Wire(tap.onClick, garagePanel, "SetActive", "true");
            Wire(tap.onClick, audio.GetComponent<AudioObject>(), "playTapSound");
            garage.splashPanel = splash;
            ui.splashPanel = splash;
            ui.garagePanel = garagePanel;

            SpecsBars(garagePanel.transform);
            ControlBar(garagePanel.transform, ui, garage);

            ui.panels.Add(StorePanel(canvas));
            ui.popupPanel = AddCashPopUp(canvas);
        }

        static Button Caption(Button b, string text) {
            Label("Label", b.transform, text);
            return b;
        }

        static GameObject Icon(string name, Transform parent, string sprite) {
            Image icon = Picture(name, parent);
            icon.sprite = Sprite(sprite);
            return icon.gameObject;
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
                s.txtMaxSpeed = Label("MaxSpeed", specs.transform);
                s.txtMaxSpeedForLT = Label("TopSpeed", specs.transform);
            });
        }

        // Previous and next car, play or buy, the car's unlock panel, and the navigation panel with the
        // tabs of the paint, wheel and upgrade panels.
        static void ControlBar(Transform parent, UiMaster ui, GarageMaster garage) {
            GameObject bar = Ui("ControlPanel", parent);
            ControlPanel control = Add<ControlPanel>(bar);
            control.prevCarButton = Caption(Btn("PrevCar", bar.transform, ui, "switchCar", "-1"), "<");
            control.prevCarButtonImage = control.prevCarButton.image;
            control.nextCarButton = Caption(Btn("NextCar", bar.transform, ui, "switchCar", "1"), ">");
            control.nextCarButtonImage = control.nextCarButton.image;
            control.playButton = Caption(Btn("Play", bar.transform), "PLAY");
            control.playButtonImage = control.playButton.image;
            control.buyButton = Btn("Buy", bar.transform);
            Add<BuyButton>(control.buyButton.gameObject);
            control.txtUnlockPrice = Label("UnlockPrice", control.buyButton.transform);

            control.unlockPanel = Ui("UnlockPanel", bar.transform);
            Button buyCar = Btn("BuyCar", control.unlockPanel.transform);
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
            Add<PaintPanel>(paints, p => { p.panelType = BasePanel.PANEL_TYPE.PAINT; p.useSpawnButtons = true; p.useUpdateLockedButton = true; });
            GameObject wheels = WheelPanel(nav, garage);
            GameObject upgrades = UpgradePanel(nav, garage);
            GameObject[] tabs = { paints, wheels, upgrades };
            foreach (GameObject shown in tabs) {
                Button tab = Caption(Btn(shown.name.Replace("Panel", "Tab"), nav), shown.name.Replace("Panel", "").ToUpper() + "S");
                foreach (GameObject panel in tabs) Wire(tab.onClick, panel, "SetActive", (panel == shown).ToString());
            }
        }

        // A button a wheel pack, each with its lock icon.
        static GameObject WheelPanel(Transform parent, GarageMaster garage) {
            GameObject panel = Ui("WheelPanel", parent, false);
            Add<WheelPanelNew>(panel);
            for (int i = 0; i < GameAssets.cars.wheelsDataSlots.Length; i++) {
                Button b = Caption(Btn("Wheel" + i, panel.transform, garage, "DoWheelSelect", i.ToString()), GameAssets.cars.wheelsDataSlots[i].slotName);
                Image lockIcon = Picture("Lock", b.transform);
                lockIcon.sprite = Sprite("Lock");
                Add<UpdateWheelLockIcon>(lockIcon.gameObject, u => u.wheelIndex = i);
            }
            return panel;
        }

        // Price and increment of the next speed, handling and braking level, with their buttons.
        static GameObject UpgradePanel(Transform parent, GarageMaster garage) {
            GameObject panel = Ui("UpgradePanel", parent, false);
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
                p.confirmButton = Caption(Btn("Confirm", popup.transform, popup, "SetActive", "false"), "Add cash");
            });
            Add<ConfirmButton>(popup.GetComponent<PopUpAddCash>().confirmButton.gameObject);
            Add<CancelButton>(Caption(Btn("Cancel", popup.transform, popup, "SetActive", "false"), "Cancel").gameObject);
            return popup;
        }

        // The store: an item a button, the success popup with what was granted, the fail popup and the
        // starter pack offer. Also used by the race scene.
        public static AddCashPanel StorePanel(Transform parent) {
            GameObject store = Ui("StorePanel", parent);
            AddCashPanel panel = Add<AddCashPanel>(store, s => s.panelType = BasePanel.PANEL_TYPE.MISC);
            foreach (string item in new[] { "SmallCash", "MediumCash", "BigCash", "SmallDia", "MediumDia", "BigDia", "UnlockAll", "PermaDouble" })
                Caption(Btn("Buy" + item, store.transform, panel, "request" + item), item);
            Btn("CloseStore", store.transform, store, "SetActive", "false");

            panel.successpopup = Ui("SuccessPopup", store.transform, false);
            Transform success = panel.successpopup.transform;
            panel.cashDiamondPopup = Add<CashDiamondPopup>(panel.successpopup, c => {
                c.cashGroup = Ui("CashGroup", success);
                c.txtCashAmount = Label("Amount", c.cashGroup.transform);
                c.diamondGroup = Ui("DiamondGroup", success);
                c.txtDiamondAmount = Label("Amount", c.diamondGroup.transform);
                c.unlockGroup = Label("UnlockAllGroup", success, "Everything unlocked").gameObject;
                c.doubleRewardGroup = Label("DoubleRewardGroup", success, "Rewards doubled for ever").gameObject;
                c.starterPackGroup = Label("StarterPackGroup", success, "Starter pack").gameObject;
            });
            Btn("CloseSuccess", success, panel.successpopup, "SetActive", "false");
            panel.failpopup = Ui("FailPopup", store.transform, false);
            Label("Message", panel.failpopup.transform, "The purchase did not go through.");
            Btn("CloseFail", panel.failpopup.transform, panel.failpopup, "SetActive", "false");

            panel.starterpack = Ui("StarterPack", store.transform, false);
            Button buy = Btn("BuyStarterPack", panel.starterpack.transform, panel, "requestStarterPack");
            Add<BuyNowStarterPackLabel>(Label("Label", buy.transform).gameObject);
            Btn("CloseStarterPack", panel.starterpack.transform, panel.starterpack, "SetActive", "false");
            return panel;
        }
    }
}
