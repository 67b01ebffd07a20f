/*
 * Exposes UI button prefabs and upgrade sprites through a static instance set on initialization,
 * and logs a message for any button prefab left unassigned.
 */
using Assets.Source.DataControl.Base;
using UnityEngine;

namespace Assets.Source.DataControl.UI
{
    public class UiDataContainer : BaseDataContainer
    {
        public static UiDataContainer instance;

        [Header("UI buttons prefabs")]
        public GameObject paintSlotButton;
        public GameObject wheelSlotButton;
        public GameObject upgradeButton;

        [Header("UI sprites resources")]
        public Sprite speedUpgradeSprite;
        public Sprite handlingUpgradeSprite;
        public Sprite brakingUpgradeSprite;

        public UiDataContainer()
        {
            
        }

        public override void initializeContainer()
        {
            instance = this;

            // Missing prefabs are only logged and do not stop initialization. The paint and
            // upgrade buttons log errors, while the wheel button logs a plain message.
            if (paintSlotButton == null)
            {
                Debug.LogError("Paint slot button prefab is null");
            }
            if(wheelSlotButton == null)
            {
                Debug.Log("Wheel slot button prefab is null, but this is only needed if we use WheelPanel.cs, but we are using WheelPanelNew.cs");
            }
            if(upgradeButton == null)
            {
                Debug.LogError("Upgrade slot button prefab is null");
            }
        }
    }
}
