/*
 * Handles garage purchases and upgrade pricing against the player's cash and diamonds, which are
 * read live from ProfileDataContainer. The constructor subscribes receiveBuyRequest to the static
 * buy events of BuyButton and BuyCarButton. Each request carries the item in slot 0, its cash
 * price in slot 1 and an optional diamond price in slot 2. tryUnlockItem charges through
 * purchaseTransaction; on success it unlocks the slot currently selected in GarageMaster and logs
 * an analytics event, and on failure it raises onPurchaseFailed with the prices. Upgrade prices
 * grow linearly with the number of upgrade steps a stat already sits above its default.
 */
using Assets.Source.Audio.Components;
using Assets.Source.DataControl.CarsData.Components;
using Assets.Source.DataControl.Profile;
using Assets.Source.DataControl.VehiclesData;
using Assets.Source.UI.Base;
using Assets.Source.UI.Components;
using Assets.Source.Utilities;
using UnityEngine;

namespace Assets.Source.GarageSystem {
    public class GarageMerchant : IMessaging {

        #region STATIC EVENTS

        /// <summary>
        /// Raised with the cash and diamond prices of a buy request that could not be paid; when
        /// nothing is subscribed, a warning is logged instead.
        /// </summary>
        public static event onPurchase onPurchaseFailed;

        #endregion

        /// <summary>
        /// Stat points per upgrade step, used as the divisor in getNextUpgradeIndex; a zero here
        /// would make that integer division throw.
        /// </summary>
        private uint upgradePercentage = GameData.upgradePercentage;
        /// <summary>
        /// Price of the first upgrade step; step n costs n times this value.
        /// </summary>
        private uint initialUpgradePrice = GameData.startUpgradePrice;

        #region PROPERTIES

        /// <summary>
        /// Queries the profile on every read, so it always reflects payments made a moment earlier.
        /// </summary>
        public int CurrentCash {
            get {
                return ProfileDataContainer.instance.getUserCash();
            }
        }

        public int CurrentDia {
            get {
                return ProfileDataContainer.instance.getUserDiamonds();
            }
        }

        public uint SpeedUpgradePrice {
            get {
                return _speedUpgradePrice;
            }
            private set {
                _speedUpgradePrice = value;
            }
        }

        public uint HandlingUpgradePrice {
            get {
                return _handlingUpgradePrice;
            }
            private set {
                _handlingUpgradePrice = value;
            }
        }

        public uint BrakingUpgradePrice {
            get {
                return _brakingingUpgradePrice;
            }
            private set {
                _brakingingUpgradePrice = value;
            }
        }

        #endregion

        private uint _speedUpgradePrice;
        private uint _handlingUpgradePrice;
        private uint _brakingingUpgradePrice;

        /// <summary>
        /// Copy of the arguments of the request being handled; flushPurchaseData nulls it after
        /// each attempt, successful or not.
        /// </summary>
        private object[] buyRequestData;

        private uint objectPrice;
        private uint objectPriceDia;

        public GarageMerchant() {
            subscribe();
        }

        /// <summary>
        /// Finalizer: reuses Destroy so both event subscriptions are removed by the same path.
        /// </summary>
        ~GarageMerchant() {
            Destroy();
        }

        public void Destroy() {
            unsubscribe();
        }

        // Transactions
        public bool upgradeTransaction(int price) {
            // Cash-only charge with no sound or event: with cash 100, a price of 120 returns false
            // and takes nothing, while a price of 80 subtracts 80 and returns true.
            if (price > CurrentCash) {
                return false;
            }
            else if (price <= CurrentCash) {
                ProfileDataContainer.instance.subtractCash(price);
                return true;
            }
            // Should not happen
            return false;
        }

        /// <summary>
        /// Prices must arrive boxed as uint, because unboxing a boxed int through (uint) throws
        /// InvalidCastException. The length is cast to byte, so the copy assumes fewer than 256
        /// arguments.
        /// </summary>
        private void receiveBuyRequest(object[] args) {
            byte arrLenght = (byte)args.Length;
            buyRequestData = new object[arrLenght];

            for (byte i = 0; i < arrLenght; i++) {
                buyRequestData[i] = args[i];
            }

            objectPrice = (uint)buyRequestData[1] ;
            // A third argument supplies the diamond price; without one, diamonds cost 0 and only
            // cash is checked.
            if (arrLenght > 2) {
                objectPriceDia = (uint)buyRequestData[2];
                tryUnlockItem(buyRequestData[0], (int)objectPrice, (int)objectPriceDia);
            } else {
                tryUnlockItem(buyRequestData[0], (int)objectPrice, 0);
            }
        }

        /// <summary>
        /// Both balances are checked before anything is taken, so payment is all or nothing: with
        /// 500 cash and 3 diamonds, prices of 400 and 5 fail without charging the 400 cash. A
        /// failure plays the click sound rather than the purchase sound.
        /// </summary>
        private bool purchaseTransaction(int cashprice, int diaprice) {
            if (cashprice > CurrentCash || diaprice > CurrentDia) {
                AudioObject.instance.playClickSound();
                return false;
            }

            // Cash payment
            if (cashprice > 0) {
                ProfileDataContainer.instance.subtractCash(cashprice);
            }

            // Diamonds payment
            if (diaprice > 0) {
                ProfileDataContainer.instance.subtractDiamonds(diaprice);
            }

            AudioObject.instance.playPurchaseSound();

            return true;
        }

        /// <summary>
        /// The item's type only picks which slot array is unlocked; the index comes from
        /// GarageMaster's current selection, so a request must concern the selected item. The
        /// analytics event name is "garagebuy:" plus the kind and the slot name.
        /// </summary>
        private void tryUnlockItem(object purchaseObj, int price, int diaprice) {
            if (purchaseTransaction(price, diaprice)) {
                byte garageIndex;

                if (purchaseObj is PaintSpecifications) {
                    garageIndex = GarageMaster.instance.paintSelectionIndex;

                    CarsResourcesContainer.instance.paintDataSlots[garageIndex].paintSpecs.isUnlocked = true;
                    AnalyticsHelper.GA_CustomEvent("garagebuy:paint:" + CarsResourcesContainer.instance.paintDataSlots[garageIndex].slotName);
                }

                if (purchaseObj is WheelSpecifications) {
                    garageIndex = GarageMaster.instance.wheelsSelectionIndex;

                    CarsResourcesContainer.instance.wheelsDataSlots[garageIndex].wheelSpecs.isUnlocked = true;
                    AnalyticsHelper.GA_CustomEvent("garagebuy:wheel:" + CarsResourcesContainer.instance.wheelsDataSlots[garageIndex].slotName);
                }

                // Cars arrive as a CarDataSlot, while paints and wheels arrive as their
                // specification types.
                if (purchaseObj is CarDataSlot) {
                    garageIndex = GarageMaster.instance.carSelectionIndex;

                    CarsResourcesContainer.instance.carsDataSlots[garageIndex].carSpecs.isUnlocked = true;
                    AnalyticsHelper.GA_CustomEvent("garagebuy:car:" + CarsResourcesContainer.instance.carsDataSlots[garageIndex].slotName);
                }

                flushPurchaseData();
                // The rating panel is offered only after a successful unlock.
                AskForRatingModule.OpenRatingPanelIfPossible();
            } else {
                triggerAddCashPopUp(price, diaprice);
                flushPurchaseData();
            }
        }

        private void flushPurchaseData() {
            buyRequestData = null;
            objectPrice = 0;
        }

        /// <summary>
        /// Public, so other code can raise the same add-cash event with the prices the player
        /// lacked.
        /// </summary>
        public void triggerAddCashPopUp(int cash, int dia) {
            if (onPurchaseFailed != null) {
                onPurchaseFailed(cash, dia);
            }
            else {
                Debug.LogWarning("No listeners found for event 'onPurchaseFailed'");
            }
        }

        #region EVENTS HANDLING

        public void OnEnable() {
        }

        public void OnDisable() {

        }

        /// <summary>
        /// Called from the constructor; calling it again would add the handler twice and process
        /// every buy click twice.
        /// </summary>
        public void subscribe() {
            BuyButton.onBuyClicked += receiveBuyRequest;
            BuyCarButton.onBuyCarClick += receiveBuyRequest;
        }

        public void unsubscribe() {
            BuyButton.onBuyClicked -= receiveBuyRequest;
            BuyCarButton.onBuyCarClick -= receiveBuyRequest;
        }

        #endregion

        /// <summary>
        /// Upgrade steps already bought plus one. With default 100, current 130 and
        /// upgradePercentage 10, this gives 30/10+1 = 4. Integer division truncates, so current 135
        /// also gives 4.
        /// </summary>
        public ushort getNextUpgradeIndex(ushort defaultValue, ushort currentValue, ushort maxValue) {
            return (ushort)(((currentValue - defaultValue) / upgradePercentage) + 1);
        }

        /// <summary>
        /// Linear price: index 4 with an initial price of 50 costs 200. The parameter hides the
        /// field, so the caller's value is used.
        /// </summary>
        public uint getActualUpgradePrice(ushort upgradeIndex, uint initialUpgradePrice) {
            return upgradeIndex * initialUpgradePrice;
        }

        /// <summary>
        /// Chains the two steps with the field's initial price. With the numbers above and a start
        /// price of 50, the next upgrade costs 200.
        /// </summary>
        public uint updateUpgradePriceForSelection(ushort selectionDefaultVal, ushort selectionCurrentVal, ushort selectionMaxVal) {
            // Get next level number
            ushort levelIndex = getNextUpgradeIndex(selectionDefaultVal, selectionCurrentVal, selectionMaxVal);

            // Calculate upgrade price, for 1 time based on level index
            return getActualUpgradePrice(levelIndex, initialUpgradePrice);
        }

    }

}
