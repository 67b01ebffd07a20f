/*
 * Turns the on-screen gas, brake, steer and horn buttons into a Controls value. InputMaster calls
 * updateInput each frame and then getInput. updateInput reads the buttons that
 * InputMaster.instance holds and ramps steering and drive toward their targets, but only while the
 * race runs and time is not nearly stopped. Each axis is the sum of a positive half kept in [0, 1]
 * and a negative half kept in [-1, 0], so the result stays in [-1, 1]. Steering comes from raw
 * touches inside the buttons' clickable regions and drive from the buttons' pressed flags; both
 * also set the buttons' selected and hover look.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Assets.Source.Game.Race;
using Assets.Source.InputControl.Base;
using Assets.Source.InputSystem.Components;

namespace Assets.Source.InputControl.InputTypes
{
    /// <summary>
    /// Sterowanie w całości przyciskami na ekranie
    /// </summary>
    public class InputAllButtons : BaseInput
    {
        /// <summary>
        /// Ramped steering halves, right in [0, 1] and left in [-1, 0], kept between frames so that
        /// each press or release moves the value gradually rather than jumping.
        /// </summary>
        private float inputRightSteer;
        private float inputLeftSteer;
        /// <summary>
        /// Per-frame copies of the steer buttons' sensitivity and pressed state, handed to
        /// getSteerInput.
        /// </summary>
        private float posSensSteer;
        private float negSensSteer;
        private bool isPositiveSteer;
        private bool isNegativeSteer;

        /// <summary>
        /// Ramped drive halves, gas in [0, 1] and brake in [-1, 0], kept between frames like the
        /// steering halves.
        /// </summary>
        private float inputRightDrive;
        private float inputLeftDrive;
        private float posSensDrive;
        private float negSensDrive;
        private bool isPositiveDrive;
        private bool isNegativeDrive;

        public override void updateInput()
        {
            // While time is nearly stopped or the race is not running, nothing updates and the
            // last values are kept, but for the horn, down only on its click frame.
            isUsingHorn = false;
            if (Time.timeScale > 0.01f && !RaceMaster.instance.gameEndingSoon && RaceMaster.instance.IsGameOn)
            {
                isUsingHorn = InputMaster.instance.hornButton.getButtonDown();

                isPositiveSteer = InputMaster.instance.steerRightButton.buttonPressed;
                isNegativeSteer = InputMaster.instance.steerLeftButton.buttonPressed;
                posSensSteer = InputMaster.instance.steerRightButton.inputSensitivity;
                negSensSteer = InputMaster.instance.steerLeftButton.inputSensitivity;
                steerInput = getSteerInput(isPositiveSteer, isNegativeSteer, posSensSteer, negSensSteer);

                isPositiveDrive = InputMaster.instance.gasButton.buttonPressed;
                isNegativeDrive = InputMaster.instance.brakeButton.buttonPressed;
                posSensDrive = InputMaster.instance.gasButton.inputSensitivity;
                negSensDrive = InputMaster.instance.brakeButton.inputSensitivity;
                driveInput = getDriveInput(isPositiveDrive, isNegativeDrive, posSensDrive, negSensDrive);
            }
        }

        public override Controls getInput()
        {
            // Argument order is drive, steer, horn.
            return new Controls(driveInput, steerInput, isUsingHorn);
        }

        /// <summary>
        /// Skręt liczony na podstawie dotknięć w obszarach przycisków skrętu
        /// </summary>
        private float getSteerInput(bool positive, bool negative, float posSens, float negSens)
        {
            Rect rightArea = getWorldRect(InputMaster.instance.steerRightButton);
            Rect leftArea = getWorldRect(InputMaster.instance.steerLeftButton);

            // The pressed flags passed in are dropped, so steering comes only from touches. A
            // single touch lying inside both areas sets both sides.
            positive = negative = false;
            for (int touchIndex = 0; touchIndex < UnityEngine.Input.touchCount; touchIndex++)
            {
                Vector2 touchPosition = UnityEngine.Input.GetTouch(touchIndex).position;
                if (rightArea.Contains(touchPosition))
                {
                    positive = true;
                }
                if (leftArea.Contains(touchPosition))
                {
                    negative = true;
                }
            }

            // With sensitivity 2 and a 0.02 s frame, each frame adds 0.04, so a held button
            // reaches 1 after 25 frames and falls back to 0 in as many frames once released.
            if (positive)
            {
                inputRightSteer += Time.deltaTime * posSens;
            }
            else
            {
                inputRightSteer -= Time.deltaTime * posSens;
            }
            inputRightSteer = Mathf.Clamp01(inputRightSteer);

            if (negative)
            {
                inputLeftSteer -= Time.deltaTime * negSens;
            }
            else
            {
                inputLeftSteer += Time.deltaTime * negSens;
            }
            // The left half moves toward -1 while held and back toward 0 when released. Holding
            // both sides fully gives 1 + -1 = 0.
            inputLeftSteer = Mathf.Clamp(inputLeftSteer, -1f, 0f);

            // Right is updated before left, so if both are held the left button ends up as the
            // EventSystem's one selected object.
            updateButtonState(InputMaster.instance.steerRightButton, positive);
            updateButtonState(InputMaster.instance.steerLeftButton, negative);

            return inputRightSteer + inputLeftSteer;
        }

        /// <summary>
        /// Gaz i hamulec liczone na podstawie stanu przycisków
        /// </summary>
        private float getDriveInput(bool positive, bool negative, float posSens, float negSens)
        {
            if (positive)
            {
                inputRightDrive += Time.deltaTime * posSens;
            }
            else
            {
                inputRightDrive -= Time.deltaTime * posSens;
            }
            inputRightDrive = Mathf.Clamp01(inputRightDrive);

            if (negative)
            {
                inputLeftDrive -= Time.deltaTime * negSens;
            }
            else
            {
                inputLeftDrive += Time.deltaTime * negSens;
            }
            inputLeftDrive = Mathf.Clamp(inputLeftDrive, -1f, 0f);

            updateButtonState(InputMaster.instance.gasButton, positive);
            updateButtonState(InputMaster.instance.brakeButton, negative);

            return inputRightDrive + inputLeftDrive;
        }

        /// <summary>
        /// Obszar klikalny przycisku w przestrzeni świata
        /// </summary>
        private Rect getWorldRect(UIButton button)
        {
            // GetComponentInChildren also checks the button's own object.
            ClickableRegion region = button.GetComponentInChildren<ClickableRegion>();
            RectTransform regionTransform = region.GetComponent<RectTransform>();

            Vector3[] corners = new Vector3[4];
            regionTransform.GetWorldCorners(corners);

            // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so corners 0
            // and 2 give the origin and the size. Touch positions are screen pixels, so the match
            // holds only where the canvas's world space equals screen space, as with a
            // screen-space overlay canvas.
            return new Rect(corners[0].x, corners[0].y, corners[2].x - corners[0].x, corners[2].y - corners[0].y);
        }

        /// <summary>
        /// Ustaw wygląd i zaznaczenie przycisku zależnie od tego czy jest wciśnięty
        /// </summary>
        private void updateButtonState(UIButton button, bool pressed)
        {
            GameObject buttonObject = button.gameObject;

            if (pressed)
            {
                EventSystem.current.SetSelectedGameObject(buttonObject);
                ButtonHelper.ChangeButtonToHoverState(button.GetComponent<Button>());
            }
            else
            {
                // Deselect only when this button holds the selection, so releasing one button does
                // not clear another button's selection.
                if (EventSystem.current.currentSelectedGameObject == buttonObject)
                {
                    EventSystem.current.SetSelectedGameObject(null);
                }
                ButtonHelper.ChangeButtonToNormalState(button.GetComponent<Button>());
            }
        }
    }
}
