/*
 * Keeps the garage's bottom controls in step with the garage state read from GarageMaster. Update
 * runs four refresh steps, and updatePlayAndBuyButtons goes first because it reloads
 * _isCarUnlocked, which the panel steps then read. A locked car shows the unlock panel instead of
 * navigation. An unlocked car shows navigation plus Play when its selected paint and wheel are
 * both owned, or Buy otherwise. The previous and next car buttons are hidden at the ends of the
 * car list.
 */
using UnityEngine;

using Assets.Source.UI.Base;
using Assets.Source.GarageSystem;

using UnityEngine.UI;

namespace Assets.Source.UI
{
    public class ControlPanel : BasePanel
    {
        public Button playButton;
        public Button buyButton;

        public  Image playButtonImage;

        public  Image prevCarButtonImage;
        public  Image nextCarButtonImage;

        public  Button prevCarButton;
        public  Button nextCarButton;

        public GameObject navigationPanel;
        public GameObject unlockPanel;

        public Text txtUnlockPrice;

        public Color availableColor = Color.green;
        public Color unavailableColor = Color.gray;


        private uint wheelPrice = 0;
        private uint paintPrice = 0;

        /// <summary>
        /// counterMax is 0, so the countdown reaches 0 or below on every frame and all refresh
        /// steps run each frame: counter goes from 0 to -1, refreshes, then is reset to 0.
        /// </summary>
        private int counter = 0;
        private int counterMax = 0;


        bool _isCarUnlocked = false;

      
        public void Start()
        {
           
            this.initializePanel();
        }


        public void Update()
        {
            counter--;

            if (counter <= 0)
            {
                this.updatePlayAndBuyButtons();
                this.colorizeCarSwitchButtons();
                this.updateNavigationPanelVisibility();
                this.updateCarUnlockPanelVisibility();
                counter = counterMax;
            }
            
           
        }

        private void updatePlayAndBuyButtons()
        {
            _isCarUnlocked = GarageMaster.instance.isCurrentCarUnlocked;
            wheelPrice = GarageMaster.instance.selectedWheelPrice;
            paintPrice = GarageMaster.instance.selectedPaintPrice;

            // There are three outcomes. An unlocked car with any locked paint or wheel shows only
            // Buy, an unlocked car with both owned shows only Play, and a locked car hides both.
            // The activeSelf checks avoid calling SetActive when nothing changes.
            if (this._isCarUnlocked)
            {
                if (!GarageMaster.instance.selectedPaintIsUnlocked ||
                    !GarageMaster.instance.selectedWheelIsUnlocked)
                {
                    if (this.playButton.gameObject.activeSelf)
                        this.playButton.gameObject.SetActive(false);

                    if (!this.buyButton.gameObject.activeSelf)
                        this.buyButton.gameObject.SetActive(true);
                }
                else
                {
                    if (this.buyButton.gameObject.activeSelf)
                        this.buyButton.gameObject.SetActive(false);

                    if (!this.playButton.gameObject.activeSelf)
                        this.playButton.gameObject.SetActive(true);
                }
            }
            else
            {
                if (this.buyButton.gameObject.activeSelf)
                    this.buyButton.gameObject.SetActive(false);

                if (this.playButton.gameObject.activeSelf)
                    this.playButton.gameObject.SetActive(false);
            }


            // The play button is active here only after the unlocked branch, so this gives it the
            // available color and makes it clickable.
            if (this.playButton.gameObject.activeSelf)
            {
                this.playButtonImage.color = (this._isCarUnlocked) ? this.availableColor : this.unavailableColor;
                this.playButton.interactable = this._isCarUnlocked;
            }

            // The label shows the price of the locked item, the one the buy button buys.
            if (!GarageMaster.instance.selectedWheelIsUnlocked)
            {
                this.txtUnlockPrice.text = wheelPrice.ToString();
            }

            // When both wheel and paint are locked this runs second, so the paint price wins; when
            // both are unlocked the label keeps its previous text.
            if (!GarageMaster.instance.selectedPaintIsUnlocked)
            {
                this.txtUnlockPrice.text = paintPrice.ToString();
            }


        }

        void colorizeCarSwitchButtons()
        {
            bool isFirstCar = GarageMaster.instance.carSelectionIndex == 0;
            // Example with three cars: index 0 hides Previous, index 2 hides Next and index 1
            // shows both; with a single car both are hidden.
            bool isLastCar = GarageMaster.instance.carSelectionIndex == GarageMaster.instance.garageCars.Count - 1;

            prevCarButtonImage.color = (isFirstCar) ? unavailableColor : availableColor;
            prevCarButton.gameObject.SetActive(!isFirstCar);

            nextCarButtonImage.color = (isLastCar) ? unavailableColor : availableColor;
            nextCarButton.gameObject.SetActive(!isLastCar);
        }

        void updateNavigationPanelVisibility()
        { 
            if( navigationPanel.activeSelf != this._isCarUnlocked)
                navigationPanel.SetActive(this._isCarUnlocked);
        }

        void updateCarUnlockPanelVisibility()
        {
            // Always the opposite of the navigation panel, so exactly one of the two is active
            // after each refresh.
            if (unlockPanel.activeSelf != !this._isCarUnlocked)
                unlockPanel.SetActive(!this._isCarUnlocked);
        }

        /// <summary>
        /// Only logs missing references and does not stop the panel from running.
        /// </summary>
        public override void initializePanel()
        {
            if (playButton == null)
                Debug.LogError("Play button is null");

            if (buyButton == null)
                Debug.LogError("Buy button is null");

            if (prevCarButtonImage == null)
                Debug.LogError("Previous car button image is null");

            if (nextCarButtonImage == null)
                Debug.LogError("Next car button image is null");

            if (prevCarButton == null)
                Debug.LogError("Previous car button is null");

            if (nextCarButton == null)
                Debug.LogError("Next car button is null");

            if (playButtonImage == null)
                Debug.LogError("Play button image is null");

            if (navigationPanel == null)
                Debug.LogError("Navigation panel is null");

            if (unlockPanel == null)
                Debug.LogError("Unlock panel is null");
        }

    }
}
