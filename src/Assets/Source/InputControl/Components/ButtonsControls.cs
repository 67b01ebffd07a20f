/*
 * Button container for the on-screen button layout, which calls initializeCustomMono in Awake.
 */
using Assets.Source.InputControl.Base;
using Assets.Source.Utilities;
using UnityEngine;

namespace Assets.Source.InputControl.Components {
    public class ButtonsControls : BaseControlsContainer {

        public void Awake() {
            initializeCustomMono();
        }

    }

}
