/*
 * Builds a localized "need more currency" message for a purchase. The shortfall is price minus
 * balance, computed separately for cash and diamonds. A template is chosen by which shortfalls are
 * positive, its placeholders are wrapped in red size-25 rich text, and the shortfalls are
 * formatted in.
 */
using System;


namespace Assets.Source.UI
{
    using Assets.Source.DataControl.CarsData.Components;
    using Assets.Source.DataControl.Profile;
    using Assets.Source.UI.Base;
    using I2.Loc;
    using UnityEngine;
    using UnityEngine.UI;

    public class PopUpAddCash : BasePanel
    {
        #region Public Members/Variables

        public Button confirmButton;
        public Text popUpMessageText;

        #endregion

        #region Private Members/Variables

        private int moneyToAdd;
        private int diaToAdd;
        private int itemPrice;
        private int moneyPresent;
        private int itemPriceDia;
        private int diaPresent;
        private string message = string.Empty;

        #endregion

        public void setPanelData(int cashprice, int diaprice)
        {
            moneyPresent = ProfileDataContainer.instance.getUserCash();
            diaPresent = ProfileDataContainer.instance.getUserDiamonds();

            itemPrice = cashprice;
            itemPriceDia = diaprice;
            // A negative value means the balance covers the price. For example, price 500 with 320
            // held gives 180, while price 10 with 12 held gives -2.
            moneyToAdd = itemPrice - moneyPresent;
            diaToAdd = itemPriceDia - diaPresent;

            string template = string.Empty;

            // If neither shortfall is positive, the template stays empty and the message is blank.
            if ((moneyToAdd > 0) && (diaToAdd > 0))
            {
                template = ScriptLocalization.Get("IAP/NEED_MORE_BOTH");
            }
            else
            {
                if (moneyToAdd > 0)
                {
                    template = ScriptLocalization.Get("IAP/NEED_MORE_CASH");
                }
                else
                {
                    if (diaToAdd > 0)
                    {
                        template = ScriptLocalization.Get("IAP/NEED_MORE_DIA");
                    }
                }
            }
            string redTemplate = "<size=25><color=red>{0}</color></size>";
            string redTemplate2 = "<size=25><color=red>{1}</color></size>";

            // {0} is replaced first; its wrapper contains only {0}, so the second Replace affects
            // only the template's own {1}.
            template = template.Replace("{0}", redTemplate);
            template = template.Replace("{1}", redTemplate2);
            message = string.Format(template, moneyToAdd, diaToAdd);

            this.popUpMessageText.text = message;
            
        }
    }
}
