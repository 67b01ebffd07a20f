/*
 * Button container for the tilt control layout, which calls initializeCustomMono in Awake.
 */
using Assets.Source.InputControl.Base;
using Assets.Source.Utilities;
using UnityEngine;

namespace Assets.Source.InputControl.Components {
    public class AccelerometerControls : BaseControlsContainer {

        public void Awake() {
            initializeCustomMono();
        }
    }

}
