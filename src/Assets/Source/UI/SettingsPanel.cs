/*
 * Keeps the settings menu in step with the shared SettingsDataContainer singleton, which holds
 * volumes, input type and graphics quality. Each frame, Update copies both volumes from the
 * container into cached fields and onto the sliders, and the volume buttons read those cached
 * values as their guards. Quality and input toggles are redrawn through the container's change
 * events, which OnEnable subscribes to and OnDisable removes. A graphics toggle shows
 * applyChangesPanel and then sets the new level after a short real-time wait. UpdateGFXDisplay
 * hides that panel again when the level change event arrives.
 */
#region

using System.Collections;
using Assets.Source.DataControl.SettingsData;
using Assets.Source.UI.Base;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace Assets.Source.UI
{
    public class SettingsPanel : BasePanel
    {
        public Slider musicLevelSlider;

        public Slider soundLevelSlider;
        /// <summary>
        /// Step added to or taken from a volume by each Rise or Lower call.
        /// </summary>
        public float soundIncrementValue = 0.1f;

        //Audio
        private float currentMusicVolume;
        /// <summary>
        /// Both volume fields are filled only by Update, so the Rise and Lower guards see values
        /// from the last frame, not live ones.
        /// </summary>
        private float currentSoundFxVolume;

        //Controls
        public Toggle toggleControlTypeButton;
        public Toggle toggleControlTypeTilt;

        public Toggle toggleGFXQualityLow;
        public Toggle toggleGFXQualityMedium;
        public Toggle toggleGFXQualityHigh;
        public GameObject applyChangesPanel;
        public GameObject settingsPanel;
        private bool firstRun = false;

        public void Start()
        {
            // The panel starts hidden even if it was left active, and the stored quality level is
            // applied once at startup.
            if(settingsPanel.activeSelf)
                settingsPanel.SetActive(false);
            SettingsDataContainer.instance.applyQuality(SettingsDataContainer.instance.QualityLevel);
        }

        private void OnEnable()
        {
            // These subscriptions are removed in OnDisable, so a disabled panel no longer reacts
            // to setting changes.
            SettingsDataContainer.instance.OnQualityLevelChanged += UpdateGFXDisplay;  
            SettingsDataContainer.instance.OnInputTypeChanged += UpdateInputTypeDisplay;  
            
            // The event only fires on later changes, so the current values are pushed into the
            // toggles once here.
            UpdateGFXDisplay(SettingsDataContainer.instance.QualityLevel);
            UpdateInputTypeDisplay(SettingsDataContainer.instance.inputType);
        }

        private void OnDisable()
        {
            SettingsDataContainer.instance.OnQualityLevelChanged -= UpdateGFXDisplay;
            SettingsDataContainer.instance.OnInputTypeChanged -= UpdateInputTypeDisplay;  
        }

        private void UpdateGFXDisplay(SettingsDataContainer.QUALITY_LEVEL newQualityLevel)
        {
            switch (newQualityLevel)
            {
                case SettingsDataContainer.QUALITY_LEVEL.LOW:
                    toggleGFXQualityLow.Set(true, false);
                    break;
                case SettingsDataContainer.QUALITY_LEVEL.MID:
                    toggleGFXQualityMedium.Set(true, false);
                    break;
                case SettingsDataContainer.QUALITY_LEVEL.HIGH:
                    toggleGFXQualityHigh.Set(true, false);
                    break;
            }
            
            // The GFX toggle handlers show this panel while a change is pending; when the new
            // level is reported, it is hidden here.
            applyChangesPanel.gameObject.SetActive(false);
        }

        private void UpdateInputTypeDisplay(SettingsDataContainer.INPUT_TYPE inputType)
        {
            switch (inputType)
            {
                case SettingsDataContainer.INPUT_TYPE.BUTTONS:
                    toggleControlTypeButton.Set(true, false);
                    break;
                case SettingsDataContainer.INPUT_TYPE.TILT:
                    toggleControlTypeTilt.Set(true, false);
                    break;
            }      
        }


        public void Update()
        {
            currentMusicVolume = SettingsDataContainer.instance.musicVolume;
            currentSoundFxVolume = SettingsDataContainer.instance.soundEffectsVolume;

            // Slider values are written only when they differ, so a slider is not touched in
            // frames where the volume is unchanged.
            if (soundLevelSlider.value != currentSoundFxVolume)
                soundLevelSlider.value = currentSoundFxVolume;

            if (musicLevelSlider.value != currentMusicVolume)
                musicLevelSlider.value = currentMusicVolume;
        }



        private void UpdateControlDisplay()
        {
            switch (SettingsDataContainer.instance.inputType)
            {
                case SettingsDataContainer.INPUT_TYPE.BUTTONS:
                    // The Toggle component is switched off around the isOn write and then switched
                    // back on.
                    toggleControlTypeButton.enabled = false;
                    toggleControlTypeButton.isOn = true;
                    toggleControlTypeButton.enabled = true;
                    break;
                case SettingsDataContainer.INPUT_TYPE.TILT:
                    toggleControlTypeTilt.enabled = false;
                    toggleControlTypeTilt.isOn = true;
                    toggleControlTypeTilt.enabled = true;
                    break;
            }
        }


        public void switchQuality()
        {
            // Cycles by stepping the enum value, so the order relies on LOW, MID, HIGH being
            // consecutive with HIGH last: MID goes to HIGH, and HIGH wraps back to LOW.
            if (SettingsDataContainer.instance.QualityLevel != SettingsDataContainer.QUALITY_LEVEL.HIGH)
                SettingsDataContainer.instance.QualityLevel += 1;
            else
                SettingsDataContainer.instance.QualityLevel = SettingsDataContainer.QUALITY_LEVEL.LOW;
        }

        public void SoundFxRise()
        {
            // With the default step of 0.1 and a cached volume of 0.5, one call makes the
            // container value 0.6. The next Update copies that back into the cache and the slider.
            if (currentSoundFxVolume < 1)
                SettingsDataContainer.instance.soundEffectsVolume += soundIncrementValue;
        }

        public void SoundFxLower()
        {
            // The guard only checks that the cached value is above zero; the full step is
            // subtracted whatever its size.
            if (currentSoundFxVolume > 0)
                SettingsDataContainer.instance.soundEffectsVolume -= soundIncrementValue;
        }

        public void MusicRise()
        {
            if (currentMusicVolume < 1)
                SettingsDataContainer.instance.musicVolume += soundIncrementValue;
        }

        public void MusicLower()
        {
            if (currentMusicVolume > 0)
                SettingsDataContainer.instance.musicVolume -= soundIncrementValue;
        }

        public void OnControlTypeButtonToggleChanged(bool isNewValueOn)
        {
            // Only the event for the toggle being turned on changes the input type; the off event
            // is ignored.
            if (isNewValueOn)
                SettingsDataContainer.instance.inputType = SettingsDataContainer.INPUT_TYPE.BUTTONS;
        }

        public void OnControlTypeTiltToggleChanged(bool isNewValueOn)
        {
            if (isNewValueOn)
                SettingsDataContainer.instance.inputType = SettingsDataContainer.INPUT_TYPE.TILT;
        }

        /// <summary>
        /// Starts the wait on this MonoBehaviour, so the wait stops if this object is disabled or
        /// destroyed.
        /// </summary>
        public Coroutine WaitForRealSeconds(float time)
        {
            return StartCoroutine(WaitForRealSecondsImpl(time));
        }
        private IEnumerator WaitForRealSecondsImpl(float time)
        {
            // Real time since startup is used instead of scaled time, so the wait still ends when
            // Time.timeScale is zero.
            float startTime = Time.realtimeSinceStartup;
            while (Time.realtimeSinceStartup - startTime < time)
                yield return 1;
        }

        private IEnumerator ChangeQualityLevel(SettingsDataContainer.QUALITY_LEVEL level)
        {
            // applyChangesPanel, shown by the caller, stays up for at least 0.3 real seconds
            // before the new level is set.
            yield return WaitForRealSeconds(.3f);

            SettingsDataContainer.instance.QualityLevel = level;
        }

        public void OnGFXQualityLowToggleChanged(bool isNewValueOn)
        {
            // Toggling to the level already stored does nothing, so UpdateGFXDisplay turning on
            // the current toggle does not start another change.
            if (isNewValueOn && SettingsDataContainer.instance.QualityLevel != SettingsDataContainer.QUALITY_LEVEL.LOW)
            {
                applyChangesPanel.gameObject.SetActive(true);
                StartCoroutine(ChangeQualityLevel(SettingsDataContainer.QUALITY_LEVEL.LOW));
            }
        }

        public void OnGFXQualityMediumToggleChanged(bool isNewValueOn)
        {
            if (isNewValueOn && SettingsDataContainer.instance.QualityLevel != SettingsDataContainer.QUALITY_LEVEL.MID)
            {
                applyChangesPanel.gameObject.SetActive(true);
                StartCoroutine(ChangeQualityLevel(SettingsDataContainer.QUALITY_LEVEL.MID));
            }
        }

        public void OnGFXQualityHighToggleChanged(bool isNewValueOn)
        {
            if (isNewValueOn && SettingsDataContainer.instance.QualityLevel != SettingsDataContainer.QUALITY_LEVEL.HIGH)
            {
                applyChangesPanel.gameObject.SetActive(true);
                StartCoroutine(ChangeQualityLevel(SettingsDataContainer.QUALITY_LEVEL.HIGH));
            }
        }

        public void switchControl()
        {
            // Flips between the two input types; any other input type is left unchanged.
            if (SettingsDataContainer.instance.inputType == SettingsDataContainer.INPUT_TYPE.TILT)
                SettingsDataContainer.instance.inputType = SettingsDataContainer.INPUT_TYPE.BUTTONS;
            else if (SettingsDataContainer.instance.inputType == SettingsDataContainer.INPUT_TYPE.BUTTONS)
                SettingsDataContainer.instance.inputType = SettingsDataContainer.INPUT_TYPE.TILT;
        }
    }
}
