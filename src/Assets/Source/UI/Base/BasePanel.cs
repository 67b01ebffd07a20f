/*
 * Base MonoBehaviour for UI panels. It carries a PANEL_TYPE tag, hidden panel and slot-button
 * references, and empty virtual hooks that subclasses override.
 */
using UnityEngine;

namespace Assets.Source.UI.Base
{
    public class BasePanel : MonoBehaviour
    {
        /// <summary>
        /// PAINT is 0 and the later values follow as 1 to 3. BuyButton casts an int back into this
        /// enum.
        /// </summary>
        public enum PANEL_TYPE {
            PAINT = 0,
            WHEELS,
            UPGRADES,
            MISC
        }

        public PANEL_TYPE panelType;

        [HideInInspector]
        public GameObject panel;

        [HideInInspector]
        public GameObject slotButton;

        public virtual void initializePanel() { }

        public virtual void spawnSlotButtons() { }

        public virtual void reportActive(object val) { }
    }
}
