/*
 * Shows the profile's cash and diamond totals in two Text fields. Update counts frames and reads
 * ProfileDataContainer only once every counterMax frames.
 */
using UnityEngine;
using UnityEngine.UI;

using Assets.Source.DataControl.Profile;
using Assets.Source.UI.Base;

namespace Assets.Source.UI
{
    public class CashPanel : BasePanel
    {
        public Text cashText;

        public Text diaText;

        int counter;
        int counterMax = 5;

        public void Awake()
        {
            initializePanel();
        }

        public void Start()
        {
            initialzeCounter();
        }

        public void Update()
        {
            // counter starts at counterMax in Start. With counterMax 5 it goes 4, 3, 2, 1, 0, so
            // the texts refresh on every fifth Update and the counter then resets to 5.
            counter--;
            if (counter <= 0)
            {
                updateCashTextUI();
                counter = counterMax;
            }
        }

        public override void initializePanel()
        {
            // Only cashText is checked here; a missing diaText is not logged.
            if (cashText == null)
            {
                Debug.LogError("Cash text element is null");
            }
        }

        void initialzeCounter()
        {
            counter = counterMax;
        }

        void updateCashTextUI()
        {
            int cashAmt = ProfileDataContainer.instance.getUserCash();
            cashText.text = cashAmt.ToString();

            int diaAmt = ProfileDataContainer.instance.getUserDiamonds();
            diaText.text = diaAmt.ToString();
        }

    }
}
