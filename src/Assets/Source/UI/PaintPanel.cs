/*
 * Builds and maintains the paint selection buttons. Start reads the slot-button prefab and the
 * paint data slots and, when useSpawnButtons is set, spawns one button per slot. It then tints
 * each button and syncs the lock icons. Update refreshes the lock icons every 10 frames from each
 * slot's isUnlocked flag and raises the static onActive event with panelType every 30 frames.
 * OnEnable raises the static onEnable event. The two button lists stay index-aligned with
 * paintSlotsObjects.
 */
using System.Collections.Generic;

namespace Assets.Source.UI
{
    using Assets.Source.DataControl.CarsData.Components;
    using Assets.Source.DataControl.UI;
    using Assets.Source.DataControl.VehiclesData;
    using Assets.Source.UI.Base;
    using Assets.Source.UI.Components;
    using UnityEngine;
    using UnityEngine.UI;

    public class PaintPanel : BasePanel
    {
        public static event onPanel onEnable;
        public static event onPanel onActive;

        /// <summary>
        /// The paint slots from CarsResourcesContainer; button i in both lists belongs to slot i.
        /// </summary>
        private PaintDataSlot[] paintSlotsObjects;

        private List<Button> paintButtonsObjs = new List<Button>();
        private List<PaintButton> paintButtons = new List<PaintButton>();

        /// <summary>
        /// Both counters are set to their maximums in initializePanel, so the first lock refresh
        /// comes 10 frames after Start and the first onActive report 30 frames after Start.
        /// </summary>
        private int counter;
        private int counterMax = 10;
        private int repeatCounter;
        private int repeatCounterMax = 30;

        public bool useSpawnButtons;
        public bool useUpdateLockedButton;
        #region MVC

        public void OnEnable()
        {
            reportPanelEnable();
        }

        public void Start()
        {
            initializePanel();
            this.spawnSlotButtons();
            setButtonsAppearance();
            updateLockedButtons();
        }

        public void Update()
        {
            counter--;
            repeatCounter--;

            if(counter <= 0)
            {
                counter = counterMax;
                updateLockedButtons();
            }
            

            if (repeatCounter <= 0)
            {
                repeatCounter = repeatCounterMax;
                reportActive(panelType);
            }
        }

      
        #endregion

        #region InitializingMethods

        public override void initializePanel()
        {
            this.panel = this.gameObject;
            
            this.slotButton = UiDataContainer.instance.paintSlotButton;

            paintSlotsObjects = CarsResourcesContainer.instance.paintDataSlots;
            counter = counterMax;
            repeatCounter = repeatCounterMax;
        }

        /// <summary>
        /// 
        /// METHOD FOR SPAWNING SELECTION BUTTONS - USES PaintDataSlot ARRAY FROM CarsResourcesContainer
        /// 
        /// </summary>
        public override void spawnSlotButtons()
        {
            if (!useSpawnButtons) return;

            byte index = 0;
            for (int i = 0; i < paintSlotsObjects.Length; i++)
            {
                // The slot index is narrowed to a byte, so slots past 255 wrap around; for
                // example, slot 256 gets index 0.
                index = (byte)i;

                GameObject slotInstance = GameObject.Instantiate(this.slotButton, Vector3.zero, Quaternion.identity);
                slotInstance.name = "PaintSlotButton";
                // Passing false keeps the prefab's local layout values instead of its world
                // position, so the panel's layout places the button.
                slotInstance.transform.SetParent(panel.transform, false);

                slotInstance.GetComponent<PaintButton>().initializeButton(index);

                addButtons(slotInstance.GetComponent<Button>(), slotInstance.GetComponent<PaintButton>());


                
                
            }
        }

        private void updateLockedButtons()
        {
            if (!useUpdateLockedButton) return;

            // Relies on paintButtonsObjs holding one button per slot in slot order, as built by
            // spawnSlotButtons. Lock images are only toggled when their state differs from the
            // slot's unlock flag.
            for (int i = 0; i < paintSlotsObjects.Length; i++)
            {
                if (!paintSlotsObjects[i].paintSpecs.isUnlocked)
                {
                    if (!paintButtonsObjs[i].GetComponent<PaintButton>().lockImage.activeSelf)
                    {
                        paintButtonsObjs[i].GetComponent<PaintButton>().lockImage.SetActive(true);
                    }
                }
                else
                {
                    if (paintButtonsObjs[i].GetComponent<PaintButton>().lockImage.activeSelf)
                    {
                        paintButtonsObjs[i].GetComponent<PaintButton>().lockImage.SetActive(false);
                    }
                }
            }


        }

        private void addButtons(Button button, PaintButton paintButton)
        {
            paintButtonsObjs.Add(button);
            paintButtons.Add(paintButton);
        }

        private void setButtonsAppearance()
        {
            for (int i = 0; i < paintButtons.Count; i++)
            {
                // Pairs each button with the slot at the same index, so the button count must not
                // exceed the slot count.
                paintButtons[i].paintImage.color = paintSlotsObjects[i].paintObject.garagePaintColor;
            }
        }

        #endregion

        #region UpdateMethods



        public override void reportActive(object val)
        {
            if (onActive != null)
            {
                onActive(val);
            }
        }

        private void reportPanelEnable()
        {
            if (onEnable != null)
            {
                // The event carries no payload and passes null. With no subscribers, only a
                // warning is logged.
                onEnable(null);
            }
            else
            {
                Debug.LogWarning("No listeners found for event 'onEnable'");
            }
        }

        #endregion
    }
}
