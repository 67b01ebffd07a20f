/*
 * On-screen button driven by Unity pointer events. Pointer down and up set buttonPressed, and
 * Update turns it into inputValue, which ramps between 0 and 1 at inputSensitivity per second. A
 * click sets buttonClicked until a coroutine clears it and flips buttonToggled. Enabling or
 * disabling the object clears the press, click and value but keeps the toggle.
 */
using Assets.Source.DataControl.SettingsData;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Source.InputSystem.Components {

    public class UIButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler {

        #region Properties

        [HideInInspector]
        public float inputSensitivity = 1.5f;

        public float InputValue {
            get { return inputValue; }
            private set { inputValue = value; }
        }
            
        #endregion

        private float inputValue = 0;
        public bool buttonPressed;
        public bool buttonClicked;
        public bool buttonToggled;

        public void Start() {
            // Replaces the field's default of 1.5 with the buttonsSensitivity setting once Start
            // runs.
            inputSensitivity = SettingsDataContainer.instance.buttonsSensitivity;
        }

        #region Derived Methods

        public void OnPointerDown(PointerEventData eventData) {
            buttonPressed = true;
        }

        public void OnPointerUp(PointerEventData eventData) {
            buttonPressed = false;
        }

        public void Update() {
            if (buttonPressed) {
                inputValue += Time.deltaTime * inputSensitivity;
            }
            else {
                inputValue -= Time.deltaTime * inputSensitivity;
            }
            // With sensitivity 2, holding for 0.25 s gives 0.5; the value stops at 1 and, after
            // release, at 0.
            inputValue = Mathf.Clamp(inputValue, 0f, 1f);
        }

        // ONlly works with mouse click
        public void OnPointerClick(PointerEventData eventData) {
            buttonClicked = true;
            buttonToggled = !buttonToggled;
            // buttonClicked stays true until the coroutine resumes at least 0.02 s later, which
            // can span more than one frame.
            StartCoroutine(releaseButton());
        }
        #endregion

        public bool getButtonDown() {
            return buttonClicked;
        }

        public bool getButton() {
            return buttonPressed;
        }

        public bool getButtonToggle() {
            return buttonToggled;
        }

        /// <summary>
        /// Clears the press even when no pointer-up arrives, so a button hidden mid-press does not
        /// stay held.
        /// </summary>
        public void OnDisable() {
            buttonPressed = false;
            buttonClicked = false;
            inputValue = 0f;
        }

        public void OnEnable() {
            buttonPressed = false;
            buttonClicked = false;
            inputValue = 0f;
        }

        private IEnumerator releaseButton() {
            yield return new WaitForSeconds(0.02f);
            buttonClicked = false;
        }
    }

}
