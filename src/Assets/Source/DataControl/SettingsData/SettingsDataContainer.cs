/*
 * Holds the player's settings (input type, quality level, input sensitivity and volumes) and keeps
 * a static instance for global access. loadContainer reads them from PlayerPrefs, and
 * saveContainer writes them back under the same keys. Setting the input type or quality level
 * through its property raises the matching event, but only when the value actually changes. A
 * quality change is applied to Unity's QualitySettings before listeners are told about it.
 */
using Assets.Source.DataControl.Base;
using Assets.Source.InputControl.Base;
using UnityEngine;

namespace Assets.Source.DataControl.SettingsData
{
    public class SettingsDataContainer : BaseDataContainer
    {
        /// <summary>
        /// Assigned in initializeContainer, so it is null until that has run.
        /// </summary>
        public static SettingsDataContainer instance;

        public delegate void OnInputTypeChangedHandler(INPUT_TYPE inputType);
        public delegate void OnQualityLevelChangedHandler(QUALITY_LEVEL newQualityLevel);

        public event OnInputTypeChangedHandler OnInputTypeChanged;
        public event OnQualityLevelChangedHandler OnQualityLevelChanged;

        public enum QUALITY_LEVEL
        {
            LOW = 0, MID = 1, HIGH = 2,
        }

        public enum INPUT_TYPE
        {
            TILT = 0, BUTTONS = 1,
        }

        [Header("Input type")]
        INPUT_TYPE inputType_;

        [Header("Input resources")]
        public BaseControlsContainer accelerometerControls;
        public BaseControlsContainer buttonsControls;

        [Header("Quality settings")]
        [SerializeField]
        QUALITY_LEVEL _qualityLevel;

        [Header("Input sensitivity")]
        public float buttonsSensitivity = 1.0f;
        public float tiltDelay = 0.05f;

        public float soundEffectsVolume = 0.5f;
        public float musicVolume = 0.5f;

        /// <summary>
        /// Use this method to change type of input we are using.
        /// </summary>
        public INPUT_TYPE inputType
        {
            get { return inputType_; }
            // The event fires only when the value differs, so assigning the current value notifies
            // no one.
            set { if (inputType_ != value) { inputType_ = value;  if (OnInputTypeChanged != null) { OnInputTypeChanged(value); } } }
        }

        public QUALITY_LEVEL QualityLevel
        {
            get { return _qualityLevel; }
            // applyQuality runs before the event, so listeners already see Unity's new quality
            // level.
            set { if (_qualityLevel != value) { _qualityLevel = value; applyQuality(value); if (OnQualityLevelChanged != null) { OnQualityLevelChanged(value); } } }
        }

        /// <summary>
        /// Maps the three levels to quality indices 0, 2 and 5 in Unity's configured list. Passing
        /// true applies expensive changes such as anti-aliasing at once. An integer outside the
        /// enum matches no case and leaves Unity's level unchanged.
        /// </summary>
        public void applyQuality(QUALITY_LEVEL level)
        {
            /* Add cases when quality levels count are changed! */
            switch (level)
            {
                case QUALITY_LEVEL.LOW:
                    QualitySettings.SetQualityLevel(0, true);
                    break;
                case QUALITY_LEVEL.MID:
                    QualitySettings.SetQualityLevel(2, true);
                    break;
                case QUALITY_LEVEL.HIGH:
                    QualitySettings.SetQualityLevel(5, true);
                    break;
            }
        }

        public override void initializeContainer()
        {
            instance = this;
            Profiler.maxNumberOfSamplesPerFrame = -1;
        }

        public override void saveContainer()
        {
            Debug.Log("Settings Saved");

            PlayerPrefs.SetFloat("bgmvol", musicVolume);
            PlayerPrefs.SetFloat("sfxvol", soundEffectsVolume);
            // The enums are stored as their integer values, for example HIGH as 2. loadContainer
            // casts them back.
            PlayerPrefs.SetInt("quality", (int)this.QualityLevel);
            PlayerPrefs.SetInt("inputtype", (int)this.inputType);
        }

        public override void loadContainer()
        {
            Debug.Log("Settings Loaded");

            musicVolume = PlayerPrefs.GetFloat("bgmvol", 0.5F);
            soundEffectsVolume = PlayerPrefs.GetFloat("sfxvol", 0.5F);
            // Assigning through the property means that if the stored level equals the serialized
            // _qualityLevel, applyQuality is not called and no event fires. With no stored key,
            // the level falls back to LOW.
            QualityLevel = (QUALITY_LEVEL)PlayerPrefs.GetInt("quality", (int)QUALITY_LEVEL.LOW);
            // With no stored key, the input type falls back to BUTTONS. Since the field starts at
            // TILT, this first load raises OnInputTypeChanged.
            inputType = (INPUT_TYPE)PlayerPrefs.GetInt("inputtype", (int)INPUT_TYPE.BUTTONS);
        }

        public override void createContainerData()
        {
            // Creating data only reloads the saved values, so defaults come from PlayerPrefs
            // fallbacks.
            loadContainer();
        }
    }
}
