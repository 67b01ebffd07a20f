/*
 * Paint slot button. initializeButton stores the given data as selectionData and adds the click
 * sound. On pointer click, that data is raised through the static onPaintSelect event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


using Assets.Source.Utilities;
using Assets.Source.GarageSystem;
using Assets.Source.UI.Base;
using Assets.Source.DataControl.VehiclesData;
using Assets.Source.DataControl.CarsData.Components;
using Assets.Source.Audio.Components;

namespace Assets.Source.UI.Components {
    public class PaintButton : BaseSlotButton {
        public GameObject lockImage;
        public Image paintImage;

        public static event onButton onPaintSelect;

        /// <summary>
        /// Each call adds another click-sound listener and replaces the stored data.
        /// </summary>
        public override void initializeButton(object initData) {
            selectionData = initData;
            GetComponent<Button>().onClick.AddListener(delegate
                {
                    AudioObject.instance.playClickSound();
                });
        }

        /// <summary>
        /// PROTECTED
        /// </summary>
        /// 
        protected override void sendSelectionData(object param) {
            // param is the selectionData passed by the base OnPointerClick; it is null if
            // initializeButton never ran.
            if (onPaintSelect != null) {
                onPaintSelect(param);
            } else {
                Debug.LogWarning("No Listeners found for event 'onPaintSelect'");
            }
        }

        ///
        /// 
    }
}
