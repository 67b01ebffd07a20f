/*
 * Sells cash, diamond, unlock-all, permanent-double and starter-pack items through in-app
 * purchases and grants each item once the purchase succeeds. Each request method logs an analytics
 * event, stores its matching grant method in successcallback, then passes the item id from
 * GameData to Purchaser with PurchaseDone as the result callback. On success PurchaseDone runs the
 * stored grant, plays the purchase sound and shows the success popup; on failure it shows the fail
 * popup. Each grant writes to ProfileDataContainer, CarsResourcesContainer or PlayerPrefs, then
 * shows a claim display on cashDiamondPopup. Only one grant is stored at a time, so a newer
 * request replaces the one waiting for a result.
 */
using UnityEngine;
using Assets.Source.DataControl.Profile;
using Assets.Source.DataControl.CarsData.Components;
using Assets.Source.DataControl.VehiclesData;
using Assets.Source.UI.Base;
using Assets.Source.Audio.Components;

namespace Assets.Source.UI {
    public class AddCashPanel : BasePanel {

        /// <summary>
        /// Static, so it is shared by every AddCashPanel and is not reset when a panel is created
        /// again. Once the pack has been shown, ShowStarterPack will not show it again while the
        /// program runs, whatever PlayerPrefs holds.
        /// </summary>
        public static bool starteroffered = false;

        /// <summary>
        /// Holds the amount of the most recent cash or diamond grant; it is set and read only
        /// inside the grant methods.
        /// </summary>
        int amountToAdd;

        public bool automaticallyShowStarterPack = true;

        public GameObject successpopup;
        public GameObject failpopup;

        public GameObject starterpack;

        delegate void PurchaseSuccessCallback();

        /// <summary>
        /// Grant to run when the purchase in flight succeeds. Each request method sets it just
        /// before calling BuyItem, and PurchaseDone reads it. While it is null, a successful result
        /// still plays the sound and shows the success popup but grants nothing.
        /// </summary>
        PurchaseSuccessCallback successcallback;

        public CashDiamondPopup cashDiamondPopup;

        void Start() {
            // Clears the callback so that no grant is pending until a request method runs.
            successcallback = null;

            if (automaticallyShowStarterPack) {
                ShowStarterPack();
            }
        }

        /// <summary>
        /// The pack is shown only if three conditions hold: it has not been offered in this run,
        /// dontofferstarter is not 1 (getStarterPack sets it), and startshowingstarter is already
        /// 1. Any other case sets startshowingstarter, so on a fresh install the first call never
        /// shows the pack. Example: the first panel Start takes the else branch and writes 1; the
        /// next call passes every test and activates starterpack.
        /// </summary>
        public void ShowStarterPack() {
            if (starteroffered == false && PlayerPrefs.GetInt("dontofferstarter", 0) != 1 && PlayerPrefs.GetInt("startshowingstarter", 0) == 1) {
                AnalyticsHelper.GA_CustomEvent("starterpackprogression:packoffered");
                starteroffered = true;
                starterpack.SetActive(true);
            } else {
                PlayerPrefs.SetInt("startshowingstarter", 1);
            }
        }

        void Update() {

        }

        /// <summary>
        /// Result callback passed to Purchaser.BuyItem. successcallback is not cleared here, so it
        /// keeps the last grant until the next request method replaces it.
        /// </summary>
        public void PurchaseDone(bool success) {
            if (success) {
                if (successcallback != null) {
                    successcallback();
                }

                AudioObject.instance.playPurchaseSound();
                successpopup.SetActive(true);
            } else {
                failpopup.SetActive(true);
            }
        }

        /// <summary>
        /// The grant is stored before BuyItem so that it is already in place whenever PurchaseDone
        /// reports the result. Every request method below follows this same order.
        /// </summary>
        public void requestSmallCash() {
            AnalyticsHelper.GA_CustomEvent("storeprogression:clickeditem:reqsmallcash");
            successcallback = getSmallCash;
            Purchaser.Instance.BuyItem(GameData.smallCashAmt.id, PurchaseDone);
        }

        /// <summary>
        /// Adds the GameData amount to the profile's cash. Cash goes in the first argument of
        /// ClaimDisplay and diamonds in the second, which is why the diamond argument is 0 here.
        /// </summary>
        public void getSmallCash() {
            AnalyticsHelper.GA_CustomEvent("storeprogression:successitem:getsmallcash");
            amountToAdd = GameData.smallCashAmt.amt;
            ProfileDataContainer.instance.addUserCash(amountToAdd);

            cashDiamondPopup.ClaimDisplay(amountToAdd, 0);
        }

        public void requestMediumCash() {
            AnalyticsHelper.GA_CustomEvent("storeprogression:clickeditem:reqmedcash");
            successcallback = getMediumCash;
            Purchaser.Instance.BuyItem(GameData.medCashAmt.id, PurchaseDone);
        }

        public void getMediumCash() {
            AnalyticsHelper.GA_CustomEvent("storeprogression:successitem:getmedcash");
            amountToAdd = GameData.medCashAmt.amt;
            ProfileDataContainer.instance.addUserCash(amountToAdd);

            cashDiamondPopup.ClaimDisplay(amountToAdd, 0);
        }

        public void requestBigCash() {
            AnalyticsHelper.GA_CustomEvent("storeprogression:clickeditem:reqbigcash");
            successcallback = getBigCash;
            Purchaser.Instance.BuyItem(GameData.bigCashAmt.id, PurchaseDone);
        }

        public void getBigCash() {
            AnalyticsHelper.GA_CustomEvent("storeprogression:successitem:getbigcash");
            amountToAdd = GameData.bigCashAmt.amt;
            ProfileDataContainer.instance.addUserCash(amountToAdd);
            cashDiamondPopup.ClaimDisplay(amountToAdd, 0);
        }

        public void requestSmallDia() {
            AnalyticsHelper.GA_CustomEvent("storeprogression:clickeditem:reqsmalldia");
            successcallback = getSmallDia;
            Purchaser.Instance.BuyItem(GameData.smallDiaAmt.id, PurchaseDone);
        }

        /// <summary>
        /// Diamond grants mirror the cash grants but call addUserDiamonds and pass the amount as
        /// ClaimDisplay's second argument, with 0 cash.
        /// </summary>
        public void getSmallDia() {
            AnalyticsHelper.GA_CustomEvent("storeprogression:successitem:getsmalldia");
            amountToAdd = GameData.smallDiaAmt.amt;
            ProfileDataContainer.instance.addUserDiamonds(amountToAdd);
            cashDiamondPopup.ClaimDisplay(0, amountToAdd);
        }

        public void requestMediumDia() {
            AnalyticsHelper.GA_CustomEvent("storeprogression:clickeditem:reqmeddia");
            successcallback = getMediumDia;
            Purchaser.Instance.BuyItem(GameData.medDiaAmt.id, PurchaseDone);
        }

        public void getMediumDia() {
            AnalyticsHelper.GA_CustomEvent("storeprogression:successitem:getmeddia");
            amountToAdd = GameData.medDiaAmt.amt;
            ProfileDataContainer.instance.addUserDiamonds(amountToAdd);
            cashDiamondPopup.ClaimDisplay(0, amountToAdd);
        }

        public void requestBigDia() {
            AnalyticsHelper.GA_CustomEvent("storeprogression:clickeditem:reqbigdia");
            successcallback = getBigDia;
            Purchaser.Instance.BuyItem(GameData.bigDiaAmt.id, PurchaseDone);
        }

        public void getBigDia() {
            AnalyticsHelper.GA_CustomEvent("storeprogression:successitem:getbigdia");
            amountToAdd = GameData.bigDiaAmt.amt;
            ProfileDataContainer.instance.addUserDiamonds(amountToAdd);
            cashDiamondPopup.ClaimDisplay(0, amountToAdd);
        }

        public void requestUnlockAll() {
            AnalyticsHelper.GA_CustomEvent("storeprogression:clickeditem:requnlockall");
            successcallback = getUnlockAll;
            Purchaser.Instance.BuyItem(GameData.unlockAll.id, PurchaseDone);
        }

        /// <summary>
        /// Marks every wheel, paint and car spec as unlocked and sets the unlockall PlayerPrefs
        /// flag.
        /// </summary>
        public void getUnlockAll() {
            AnalyticsHelper.GA_CustomEvent("storeprogression:successitem:getunlockall");
            foreach (WheelDataSlot wheelDataSlot in CarsResourcesContainer.instance.wheelsDataSlots) {
                wheelDataSlot.wheelSpecs.isUnlocked = true;
            }
            foreach (PaintDataSlot paintDataSlot in CarsResourcesContainer.instance.paintDataSlots) {
                paintDataSlot.paintSpecs.isUnlocked = true;
            }
            foreach (CarDataSlot carDataSlot in CarsResourcesContainer.instance.carsDataSlots) {
                carDataSlot.carSpecs.isUnlocked = true;
            }
            // Saves the container after all three loops, so the unlocked flags are written
            // together in one save.
            CarsResourcesContainer.instance.saveContainer();
            PlayerPrefs.SetInt("unlockall", 1);

            cashDiamondPopup.ClaimDisplayUnlockAll();
        }

        public void requestPermaDouble() {
            AnalyticsHelper.GA_CustomEvent("storeprogression:clickeditem:reqpermadouble");
            successcallback = getPermaDouble;
            Purchaser.Instance.BuyItem(GameData.permaDouble.id, PurchaseDone);
        }

        /// <summary>
        /// Grants only the permadouble PlayerPrefs flag plus a claim display. No cash, diamonds or
        /// unlocked items change here.
        /// </summary>
        public void getPermaDouble() {
            AnalyticsHelper.GA_CustomEvent("storeprogression:successitem:getpermadouble");
            //perma double
            PlayerPrefs.SetInt("permadouble", 1);
            cashDiamondPopup.ClaimDisplayPermaDouble();
        }

        public void requestStarterPack() {
            AnalyticsHelper.GA_CustomEvent("starterpackprogression:packclicked");
            successcallback = getStarterPack;
            Purchaser.Instance.BuyItem(GameData.starterPack.id, PurchaseDone);
        }

        /// <summary>
        /// Adds a fixed 35 diamonds and 25000 cash, then unlocks cars and paints by slot order.
        /// </summary>
        public void getStarterPack() {
            AnalyticsHelper.GA_CustomEvent("starterpackprogression:packsuccessful");
            ProfileDataContainer.instance.addUserDiamonds(35);
            ProfileDataContainer.instance.addUserCash(25000);
            cashDiamondPopup.ClaimDisplayStarterPack();
            // counter counts slots visited, not slots newly unlocked, so this reaches only the
            // first three slots of each list. Example: if car slot 0 is already unlocked, only
            // slots 1 and 2 change. The loop breaks once counter reaches 3.
            int counter = 0;
            foreach (CarDataSlot carDataSlot in CarsResourcesContainer.instance.carsDataSlots) {
                if (!carDataSlot.carSpecs.isUnlocked) {
                    carDataSlot.carSpecs.isUnlocked = true;
                }
                counter++;
                if (counter > 2) {
                    break;
                }
            }
            counter = 0;
            foreach (PaintDataSlot paintDataSlot in CarsResourcesContainer.instance.paintDataSlots) {
                if (!paintDataSlot.paintSpecs.isUnlocked) {
                    paintDataSlot.paintSpecs.isUnlocked = true;
                }
                counter++;
                if (counter > 2) {
                    break;
                }
            }
            // Makes the dontofferstarter test in ShowStarterPack fail from now on, so the pack is
            // not offered again.
            PlayerPrefs.SetInt("dontofferstarter", 1);
        }
    }
}
