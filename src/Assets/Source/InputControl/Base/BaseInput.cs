/*
 * Defines the input contract: a subclass refreshes the protected drive, steer and horn fields in
 * updateInput, and getInput packs them into a Controls value, so updateInput runs first in each
 * frame.
 */
namespace Assets.Source.InputControl.Base {

    public struct Controls {

        public float driveInput;
        public float steerInput;
        public bool isUsingHorn;

        public Controls(float driveInput, float steerInput, bool isUsingHorn) {
            this.driveInput = driveInput;
            this.steerInput = steerInput;
            this.isUsingHorn = isUsingHorn;
        }
    }

    public abstract class BaseInput {

        protected float driveInput;
        protected float steerInput;
        protected bool isUsingHorn;

        public abstract void updateInput();

        public abstract Controls getInput();

    }

}
