/*
 * A slot button for one upgrade kind. It checks its inspector references, keeps the data handed to
 * it and plays a click sound when pressed. It reports its selection through the static
 * onUpgradeSelect event.
 */
using UnityEngine;

using Assets.Source.UI.Base;
using Assets.Source.Audio.Components;

using UnityEngine.UI;
using UnityEngine.Events;

namespace Assets.Source.UI.Components
{
    public class UpgradeButton : BaseSlotButton
    {
        public enum UPGRADE_TYPE
        {
            SPEED,
            HANDLING,
            BRAKING
        };

        public UPGRADE_TYPE upgradeType;

        public Image mainImage;
        public Image overlayImage;
        public Image upgradeFullImage;

        public Text upgradePrice;

        /// <summary>
        /// Missing references are only logged, so initialization goes on. Each call adds another
        /// click listener, so calling it twice plays the sound twice per click.
        /// </summary>
        public override void initializeButton(object initData)
        {
            if (mainImage == null)
                Debug.LogError("Main image is null");

            if (overlayImage == null)
                Debug.LogError("Overlay image is null");

            if (upgradeFullImage == null)
                Debug.LogError("Upgrade is full image is null");

            if (upgradePrice == null)
                Debug.LogError("Upgrade price text is null");

            this.selectionData = initData;

            this.gameObject.GetComponent<Button>().onClick.AddListener(() =>
                AudioObject.instance.playClickSound());
        }

        /// <summary>
        /// Static, so every UpgradeButton raises the same event and each subscriber hears every
        /// upgrade button.
        /// </summary>
        public static event onButton onUpgradeSelect;
        protected override void sendSelectionData(object param)
        {
            if (onUpgradeSelect != null)
                onUpgradeSelect(param);
            else
                Debug.LogWarning("No Listeners found for event 'onUpgradeSelect'");
        }

        protected override void sendSelectionData(object[] args)
        { }


        public override void initializeButton(object[] initDatas)
        {
            this.selectionDatas = initDatas;
        }
    }
}
