/*
 * Close or cancel button that plays the click sound through its Button. On pointer click it raises
 * the static onCancelClose event with null. A missing Button makes Start throw.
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
    public class CancelButton : BaseSlotButton {
        public static event onCancel onCancelClose;

        public void Start() {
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
            // The param value is ignored and listeners always receive null. With no listeners the
            // message goes through Debug.Log rather than as a warning.
            if (onCancelClose != null) {
                onCancelClose(null);
            } else {
                Debug.Log("No listeners found for event 'onCancelClose'");
            }
        }

        ///
        /// 
    }
}
