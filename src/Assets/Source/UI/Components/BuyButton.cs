/*
 * Buy button for paint and wheel items. While enabled it listens to PaintPanel.onActive and
 * WheelPanelNew.onActive. When a panel reports its type, the button loads that panel's selected
 * spec and price from CarsResourcesContainer, using GarageMaster's selection index. On click it
 * raises the static onBuyClicked event with the array [spec, price]. Disabling the button
 * unsubscribes it and resets the purchase to NONE with empty specs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


using Assets.Source.Utilities;
using Assets.Source.GarageSystem;
using Assets.Source.UI.Base;
using Assets.Source.DataControl.VehiclesData;
using Assets.Source.DataControl.CarsData.Components;
using Assets.Source.Audio.Components;


namespace Assets.Source.UI.Components
{
    public class BuyButton : BaseSlotButton, IMessaging
    {
        public enum PURCHASE_TYPE
        {
            PAINT = 0,
            WHEEL,
            CAR,
            NONE
        }

        public PURCHASE_TYPE purchaseType;

        public PaintSpecifications purchasePaintObject;
        public WheelSpecifications purchaseWheelObject;

        /// <summary>
        /// Price taken from the selected data slot; it is boxed into selectionDatas[1] as a uint.
        /// </summary>
        public uint purchasePrice;

        /// <summary>
        /// Static, so one event is shared by every BuyButton; handlers stay attached until they
        /// remove themselves.
        /// </summary>
        public static event onButtonExt onBuyClicked;

        public void OnEnable()
        {
            subscribe();
        }

        /// <summary>
        /// Unsubscribing here pairs with subscribing in OnEnable, so a disabled button stops
        /// reacting to panel changes.
        /// </summary>
        public void OnDisable()
        {
            unsubscribe();
            resetPurchase();
        }

        /// <summary>
        /// PUBLIC
        /// </summary>

        public override void initializeButton(object initData)
        {
            // initData is ignored. Each call adds another listener, so calling this twice plays
            // the click sound twice.
            GetComponent<Button>().onClick.AddListener(delegate
            {
                AudioObject.instance.playClickSound();
            });
        }

        ///
        /// 

        /// <summary>
        /// PROTECTED
        /// </summary>

        protected override void sendSelectionData(object param) { }

        /// <summary>
        /// args is the selectionDatas array built by receivePanelType. resetPurchase does not clear
        /// it, so after the button is disabled and enabled again the last array built is still
        /// sent.
        /// </summary>
        protected override void sendSelectionData(object[] args)
        {
            if (onBuyClicked != null)
            {
                onBuyClicked(args);
            }
            else
            {
                Debug.LogWarning("No listeners found for event 'onBuyClicked'");
            }
        }

        ///
        /// 

        /// <summary>
        /// PRIVATE
        /// </summary>

        void receivePanelType(object val)
        {
            // val is unboxed to int, so it must box an int or an int-backed enum. A boxed value of
            // another type, such as long, throws InvalidCastException.
            BasePanel.PANEL_TYPE activePanelType = (BasePanel.PANEL_TYPE)(int)val;

            // Only PAINT and WHEELS change the purchase; UPGRADES and MISC leave the previous
            // selection as it was.
            if (activePanelType == BasePanel.PANEL_TYPE.PAINT)
            {
                purchaseType = PURCHASE_TYPE.PAINT;

                // The byte index goes straight into paintDataSlots, so an index past the list's
                // end throws.
                byte idx = GarageMaster.instance.paintSelectionIndex;

                // Sets the other item kind to an empty spec, so only one of the two specs
                // describes the purchase.
                purchaseWheelObject = new WheelSpecifications(false);
                purchasePaintObject = CarsResourcesContainer.instance.paintDataSlots[idx].paintSpecs;
                purchasePrice = CarsResourcesContainer.instance.paintDataSlots[idx].paintprice;

                // Receivers read the array by position: index 0 is the spec and index 1 is the
                // boxed uint price.
                selectionDatas = new object[2];
                selectionDatas[0] = purchasePaintObject;
                selectionDatas[1] = purchasePrice;
            }
            if (activePanelType == BasePanel.PANEL_TYPE.WHEELS)
            {
                purchaseType = PURCHASE_TYPE.WHEEL;

                byte idx = GarageMaster.instance.wheelsSelectionIndex;

                purchasePaintObject = new PaintSpecifications(false);
                purchaseWheelObject = CarsResourcesContainer.instance.wheelsDataSlots[idx].wheelSpecs;
                purchasePrice = CarsResourcesContainer.instance.wheelsDataSlots[idx].wheelprice;

                selectionDatas = new object[2];
                selectionDatas[0] = purchaseWheelObject;
                selectionDatas[1] = purchasePrice;
            }
        }

        void resetPurchase()
        {
            purchaseType = PURCHASE_TYPE.NONE;

            purchasePaintObject = new PaintSpecifications(false);
            purchaseWheelObject = new WheelSpecifications(false);

            selectionData = null;
        }
        ///
        /// 

        public void subscribe()
        {
            // Removing first keeps repeated subscribe calls from adding the handler twice.
            // Removing a handler that is not attached does nothing.
            unsubscribe();
            PaintPanel.onActive += receivePanelType;
            WheelPanelNew.onActive += receivePanelType;
        }

        public void unsubscribe()
        {
            PaintPanel.onActive -= receivePanelType;
            WheelPanelNew.onActive -= receivePanelType;
        }
    }
}
