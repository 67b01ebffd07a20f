/*
 * Plays the click sound through the attached Button. On pointer click it raises the static
 * onConfirmAddCash event with a null argument.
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

// Confirms addition of cash or diamonds
namespace Assets.Source.UI.Components {
    public class ConfirmButton : BaseSlotButton {

        public static event onConfirm onConfirmAddCash;

        public void Start() {
            GetComponent<Button>().onClick.AddListener(delegate
                {
                    AudioObject.instance.playClickSound();
                });
        }

        /// <summary>
        /// Overrides only the single-object overload and ignores param. The array overload stays a
        /// no-op.
        /// </summary>
        protected override void sendSelectionData(object param) {
            if (onConfirmAddCash != null) {
                onConfirmAddCash(null);
            } else {
                Debug.Log("No listeners found for event 'onConfirmAddCash'");
            }
        }
    }
}
