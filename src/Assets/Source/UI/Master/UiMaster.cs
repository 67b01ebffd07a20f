/*
 * Top-level UI controller. At Start it hides every panel in its list, then shows the touch splash
 * on the first visit in the app session and the garage panel otherwise. While enabled it listens
 * to purchase and confirm or cancel events to open the add-cash popup and panel. It also turns
 * switchCar and startGame calls into static events.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Source.GarageSystem;
using Assets.Source.UI.Base;
using Assets.Source.UI.Components;
using Assets.Source.Utilities;


namespace Assets.Source.UI.Master
{
    public class UiMaster : MonoBehaviour, IMessaging
    {
        public GameObject rootPanel;
        public GameObject garagePanel;

        public GameObject popupPanel;
        public GameObject splashPanel;
        /// <summary>
        /// Static, so it outlives scene reloads: after the first Start clears it, later loads of
        /// this scene go straight to the garage panel.
        /// </summary>
        public static bool showTouchSplash = true;

        public List<BasePanel> panels;

        bool _wasPopUpPanelSpawned = false;

        public static event onCar onCarSwitch;
        public static event onStart onStartGame;

        /// <summary>
        /// Subscribing in OnEnable and unsubscribing in OnDisable keeps the static events from
        /// pointing at a disabled or destroyed instance.
        /// </summary>
        public void OnEnable()
        {
            this.subscribe();
        }

        public void OnDisable()
        {
            this.unsubscribe();
        }

        public void Awake()
        {
            this.initializeObejcts();           
        }

        public void Start()
        {
            // Panels are hidden first, so the splash or garage panel enabled next stays visible
            // even if it is in the list.
            this.loadPanels();

            if(showTouchSplash)
            {
                this.splashPanel.SetActive(true);
                showTouchSplash = false;
            }
            else
            {
                this.garagePanel.SetActive(true);
            }       
        }

        void initializeObejcts()
        {
        }

        void loadPanels()
        {
            this.panels.ForEach((BasePanel p) =>
            {
                p.gameObject.SetActive(false);
            });
        }

        

        void spawnPopUpPanel(int cash, int dia)
        {
            popupPanel.SetActive(true);
            popupPanel.GetComponent<PopUpAddCash>().setPanelData(cash, dia);
        }

        void openAddCashPanel(object val)
        {
            foreach (BasePanel p in panels)
            {
                // Every AddCashPanel in the list is opened, not only the first.
                if (p is AddCashPanel)
                {
                    if (!p.gameObject.activeSelf)
                    {
                        p.gameObject.SetActive(true);
                    }
                }
            }
        }

        void resetPopUpPanelSpawnCondition(object val)
        {
            this._wasPopUpPanelSpawned = false;
        }

        public void switchCar(int dir)
        {
            // With no subscribers the request is dropped with a warning.
            if (onCarSwitch != null)
                onCarSwitch(dir);
            else
                Debug.LogWarning("No listeners found for event 'onCarSwitch'");
        }

        public void startGame()
        {
            if (onStartGame != null)
                onStartGame();
            else
                Debug.LogWarning("No listeners found for event 'onStartGame'");
        }

        public void subscribe()
        {
            GarageMerchant.onPurchaseFailed += spawnPopUpPanel;
            ConfirmButton.onConfirmAddCash += openAddCashPanel;
            ConfirmButton.onConfirmAddCash += resetPopUpPanelSpawnCondition;
            CancelButton.onCancelClose += resetPopUpPanelSpawnCondition;
        }

        public void unsubscribe()
        {
            GarageMerchant.onPurchaseFailed -= spawnPopUpPanel;
            ConfirmButton.onConfirmAddCash -= openAddCashPanel;
            ConfirmButton.onConfirmAddCash -= resetPopUpPanelSpawnCondition;
            CancelButton.onCancelClose -= resetPopUpPanelSpawnCondition;
        }
    }
}
