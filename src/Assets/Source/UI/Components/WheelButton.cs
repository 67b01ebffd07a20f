/*
 * Works like the upgrade button, but for wheels. It checks the lock image and two images, stores
 * its selection data and plays a click sound when pressed. It raises the static onWheelSelect
 * event with the selection.
 */
using UnityEngine;

using Assets.Source.UI.Base;
using Assets.Source.Audio.Components;

using UnityEngine.UI;
using UnityEngine.Events;


namespace Assets.Source.UI.Components
{
    public class WheelButton : BaseSlotButton
    {
        public GameObject lockImage;
        public Image mainImage;
        public Image overlayImage;

        public override void initializeButton(object initData)
        {
            if( this.lockImage == null )
                Debug.LogError("Lock image is null");
            if (mainImage == null)
                Debug.LogError("Main image is null");

            if (overlayImage == null)
                Debug.LogError("Overlay image is null");

          this.selectionData = initData;

          this.gameObject.GetComponent<Button>().onClick.AddListener(() =>
          AudioObject.instance.playClickSound());
        }

        /// <summary>
        /// One static event shared by all wheel buttons; with no subscribers the selection is
        /// dropped with a warning.
        /// </summary>
        public static event onButton onWheelSelect;
        protected override void sendSelectionData(object param)
        {
            if (onWheelSelect != null)
                onWheelSelect(param);
            else
                Debug.LogWarning("No Listeners found for event 'onWheelSelect'");
        }
    }
}
