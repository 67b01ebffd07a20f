/*
 * Shows the price of the car selected in the garage and starts its purchase. Every LateUpdate it
 * reads GarageMaster's car index, takes that car's data slot and, if the car is locked, shows the
 * cash price, the diamond price or both, with the matching icons. On click it builds [slot, cash
 * price, diamond price] and raises the static onBuyCarClick event.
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
    public class BuyCarButton : BaseSlotButton
    {
        CarDataSlot _carDataSlot;

        public uint purchasePrice;
        public uint diapurchasePrice;

        public Text priceText;
        public Text priceTextL;
        public Text priceTextR;

        public GameObject icocashdiaboth;
        public GameObject icodia;
        public GameObject icocash;

        byte _carIndex;

        public static event onButtonExt onBuyCarClick;

        /// <summary>
        /// LateUpdate runs after every Update in the frame, so a selection changed during Update is
        /// shown in that same frame.
        /// </summary>
        public void LateUpdate()
        {
            updateCarPurchaseItem();
        }

        void updateCarPurchaseItem()
        {
            // gather index to get car
            _carIndex = GarageMaster.instance.carSelectionIndex;
            _carDataSlot = CarsResourcesContainer.instance.carsDataSlots[_carIndex];

            // For an unlocked car, the prices, texts and icons keep whatever values they had
            // before.
            if (!GarageMaster.instance.isCurrentCarUnlocked)
            {
                purchasePrice = _carDataSlot.carData.price;
                diapurchasePrice = _carDataSlot.carData.diaprice;

                icocash.SetActive(false);
                icodia.SetActive(false);
                icocashdiaboth.SetActive(false);
                // Examples: cash 5000 and diamonds 10 show the both-icon with 5000 on the left and
                // 10 on the right. Cash 5000 and diamonds 0 show the cash icon with "5000". Cash 0
                // and diamonds 10 show the diamond icon with "10". When both are 0, the diamond
                // icon shows "0".
                if (purchasePrice > 0 && diapurchasePrice > 0) {
                    icocashdiaboth.SetActive(true);
                    priceTextL.text = purchasePrice.ToString();
                    priceTextR.text = diapurchasePrice.ToString();
                    priceText.text = string.Empty;
                } else {
                    if (purchasePrice > 0) {
                        icocash.SetActive(true);
                    } else {
                        icodia.SetActive(true);
                    }
                    // At most one of the two prices is non-zero here, so the sum is simply that
                    // price.
                    uint resprice = purchasePrice + diapurchasePrice;
                    priceTextL.text = string.Empty;
                    priceTextR.text = string.Empty;
                    priceText.text = resprice.ToString();
                }
            }
        }

        /// <summary>
        /// The ref parameter replaces the caller's array with a new three-element one, so the
        /// incoming selectionDatas is never read.
        /// </summary>
        void initializeButtonInternal(ref object[] args)
        {
            args = new object[3];
            args[0] = _carDataSlot;
            args[1] = purchasePrice;
            args[2] = diapurchasePrice;
        }

        /// <summary>
        /// Only this array overload is overridden, so the single-object call from OnPointerClick
        /// does nothing for this button.
        /// </summary>
        protected override void sendSelectionData(object[] args)
        {
            initializeButtonInternal(ref args);

            if (onBuyCarClick != null)
            {
                onBuyCarClick(args);
            }
            else
            {
                Debug.LogWarning("No listeners found for event 'onBuyCarClick'");
            }
        }
    }
}
