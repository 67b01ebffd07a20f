/*
 * Holds inspector references for a purchase confirmation popup: car, wheel and paint
 * specifications, a price, a confirm button and a message text.
 */
using Assets.Source.DataControl.CarsData.Components;
using Assets.Source.DataControl.Profile;
using Assets.Source.UI.Base;
using UnityEngine.UI;
using I2.Loc;

namespace Assets.Source.UI
{
    public class PopUpPanel : BasePanel
    {
        #region Public Members/Variables

        public CarSpecifications carDataSlot;
        public WheelSpecifications wheelDataSlot;
        public PaintSpecifications paintDataSlot;
        /// <summary>
        /// A ushort, so the price ranges from 0 to 65535.
        /// </summary>
        public ushort itemPrice;
        public Button confirmButton;
        public Text popUpMessageText;

        #endregion

        #region Private Members/Variables

        private string message = string.Empty;

        #endregion

        public void setPanelData(object args)
        {
        }
    }
}
