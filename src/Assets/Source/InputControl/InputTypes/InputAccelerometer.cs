/*
 * Produces drive, steer and horn values for tilt steering. Steer comes from the accelerometer's x
 * axis, smoothed over time, while drive comes from the gas and brake buttons held by InputMaster.
 * Input is read only while time runs and the race is on and not ending soon. Drive is kept as two
 * ramps, gas in 0..1 and brake in -1..0, and their sum is the result, so holding both buttons
 * fully cancels out to 0. The buttons' selection and hover look are updated to match.
 */
using Assets.Source.DataControl.SettingsData;
using Assets.Source.Game.Race;
using Assets.Source.InputControl.Base;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Source.InputControl.InputTypes {

    public class InputAccelerometer : BaseInput {

        // Tilt Variables
        private float inputSteer;

        // Button Variables
        private float inputRightDrive;
        private float inputLeftDrive;

        private float posSensDrive;
        private float negSensDrive;
        private bool isPositiveDrive;
        private bool isNegativeDrive;

        // Steering smoothness calculation
        private float smoothedSteer = 0;
        private float smoothSteerVel;
        private float catchUpDelay; // SettingsDataContainer.instance.tiltDelay

        public override void updateInput() {
            // This check prevents input data accumulation when we
            // pause the game by setting timescale to 0
            // Than we can play the game again with no
            // accumulated input changes, perserving realistic behavior

            bool isPlayerInputIsEnabled = Time.timeScale > 0.01f;
            bool isGameEndingSoon = RaceMaster.instance.gameEndingSoon;
            bool isGameOn = RaceMaster.instance.IsGameOn;

            // When this fails, the previous driveInput and steerInput values are kept, not zeroed;
            // the horn is down only on its click frame.
            isUsingHorn = false;
            if (isPlayerInputIsEnabled && !isGameEndingSoon && isGameOn) {
                // Update horn
                isUsingHorn = InputMaster.instance.hornButton.getButtonDown();

                // Update steering
                steerInput = getSteerInput();

                // Update driving by button elements
                isPositiveDrive = InputMaster.instance.gasButton.buttonPressed;
                isNegativeDrive = InputMaster.instance.brakeButton.buttonPressed;

                posSensDrive = InputMaster.instance.gasButton.inputSensitivity;
                negSensDrive = InputMaster.instance.brakeButton.inputSensitivity;

                driveInput = getDriveInput(isPositiveDrive, isNegativeDrive, posSensDrive, negSensDrive);
            }
        }

        public override Controls getInput() {
            return new Controls(driveInput, steerInput, isUsingHorn);
        }


        #region PRIVATE METHODS

        private float getSteerInput() {
            // catchUpDelay is SmoothDamp's smooth time, so larger values make the steering lag the
            // tilt more. Tilt reuses the buttonsSensitivity setting as its gain: with x at 0.5 and
            // a gain of 1.5, the target is 0.75, reached gradually. The result is not clamped.
            catchUpDelay = SettingsDataContainer.instance.tiltDelay;
            inputSteer = Input.acceleration.x * SettingsDataContainer.instance.buttonsSensitivity;
            smoothedSteer = Mathf.SmoothDamp(smoothedSteer, inputSteer, ref smoothSteerVel, catchUpDelay);
            return smoothedSteer;
        }

        /// <summary>
        /// Each ramp moves by deltaTime times its sensitivity every frame. With sensitivity 1.5 at
        /// 60 fps, gas rises 0.025 per frame and reaches 1 after about 0.67 s, then falls back at
        /// the same rate once released. The brake ramp mirrors this toward -1.
        /// </summary>
        private float getDriveInput(bool positive, bool negative, float posSens, float negSens) {

            // Positive
            if (positive) {
                inputRightDrive += Time.deltaTime * posSens;
            }
            else {
                inputRightDrive -= Time.deltaTime * posSens;
            }
            inputRightDrive = Mathf.Clamp01(inputRightDrive);

            // Negative
            if (negative) {
                inputLeftDrive -= Time.deltaTime * negSens;
            }
            else {
                inputLeftDrive += Time.deltaTime * negSens;
            }
            inputLeftDrive = Mathf.Clamp(inputLeftDrive, -1f, 0f);

            // Hover effect
            if (positive) {
                // Makes the held button the EventSystem selection and sets its hover state. On
                // release, the selection is cleared only if it still points at that button, so
                // other selections are left alone.
                EventSystem.current.SetSelectedGameObject(InputMaster.instance.gasButton.gameObject);
                ButtonHelper.ChangeButtonToHoverState(InputMaster.instance.gasButton.GetComponent<UnityEngine.UI.Button>());
            }
            else {
                if (EventSystem.current.currentSelectedGameObject == InputMaster.instance.gasButton.gameObject) {
                    EventSystem.current.SetSelectedGameObject(null);
                    
                }
                ButtonHelper.ChangeButtonToNormalState(InputMaster.instance.gasButton.GetComponent<UnityEngine.UI.Button>());
            }

            if (negative) {
                EventSystem.current.SetSelectedGameObject(InputMaster.instance.brakeButton.gameObject);
                ButtonHelper.ChangeButtonToHoverState(InputMaster.instance.brakeButton.GetComponent<UnityEngine.UI.Button>());
            }
            else {
                if (EventSystem.current.currentSelectedGameObject == InputMaster.instance.brakeButton.gameObject) {
                    EventSystem.current.SetSelectedGameObject(null);
                }
                ButtonHelper.ChangeButtonToNormalState(InputMaster.instance.brakeButton.GetComponent<UnityEngine.UI.Button>());
            }

            // The sum stays within -1..1.
            return inputRightDrive + inputLeftDrive;
        }

        #endregion
    }

}
