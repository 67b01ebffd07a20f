/*
 * Holds the six on-screen UIButton references for steering, gas, brake, horn and nitro, shared by
 * the concrete control layouts.
 */
using Assets.Source.InputSystem.Components;
using Assets.Source.Utilities;

namespace Assets.Source.InputControl.Base {

    public class BaseControlsContainer : CustomMono {

        public UIButton steerLeftButton;
        public UIButton steerRightButton;
        public UIButton gasButton;
        public UIButton brakeButton;
        public UIButton hornButton;
        public UIButton nitroButton;

    }

}
