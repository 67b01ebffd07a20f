/*
 * Adds the click sound to this object's Button, or to its Toggle if there is no Button. If there
 * is neither, no listener is added. Pointer clicks still reach the base class's empty
 * sendSelectionData overloads.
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


namespace Assets.Source.UI.Components
{
    public class ButtonSounds : BaseSlotButton
    {
        public void Start()
        {
            if (GetComponent<Button>() != null)
            {
                GetComponent<Button>().onClick.AddListener(delegate
                {
                    AudioObject.instance.playClickSound();
                });
            }
            else if (GetComponent<Toggle>() != null)
            {
                // onValueChanged fires on each change of state, so the sound plays both when the
                // toggle turns on and when it turns off.
                GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool val)
                {
                    AudioObject.instance.playClickSound();
                });
            }
        }
    }
}
