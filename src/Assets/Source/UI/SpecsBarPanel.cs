/*
 * Shows the selected car's speed, handling and braking as bars, using values read from the
 * GarageMaster singleton. Each bar has a fill slider and a text showing the current value, plus a
 * marker slider for the limit value. updateBar sets all three for one stat. Start fills the bars
 * once. Update refreshes them, and the max-speed text, once a 0.5 second countdown has run out.
 */
#region

using Assets.Source.GarageSystem;
using Assets.Source.UI.Base;
using TrafficRacerUtility;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace Assets.Source.UI
{
    public class SpecsBarPanel : BasePanel
    {
        [Header("Speed bar elements")]
        public RectTransform speedBarParent;
        public Slider speedFillSlider;
        public Slider speedMarkerSlider;
        public Text speedBarValueText;

        [Header("Handling bar elements")]
        public RectTransform handlingBarParent;
        public Slider handlingFillSlider;
        public Slider handlingMarkerSlider;
        public Text handlingBarValueText;

        [Header("Braking bar elements")]
        public RectTransform brakingBarParent;
        public Slider brakingFillSlider;
        public Slider brakingMarkerSlider;
        public Text brakingBarValueText;

        [Header("Colors")]
        public Color beginColor = Color.green;
        public Color endColor = Color.red;

        private Color _applyColor = Color.white;
        /// <summary>
        /// Countdown in seconds before Update starts refreshing the bars.
        /// </summary>
        private float _counter = 0.5f;
        private float _mappedValue;

        public Text txtMaxSpeed;
        public Text txtMaxSpeedForLT;

        public void Awake()
        {
           // Only the max-speed text that UpdateMaxSpeed writes to is made visible.
           txtMaxSpeedForLT.gameObject.SetActive(true);
           txtMaxSpeed.gameObject.SetActive(false);
           initializePanel();
        }

        public void Start()
        {
            updateBar(speedBarParent, speedFillSlider, speedMarkerSlider, speedBarValueText,
                GarageMaster.instance.speedLimitVal, GarageMaster.instance.speed);
            updateBar(handlingBarParent, handlingFillSlider, handlingMarkerSlider, handlingBarValueText,
                GarageMaster.instance.handlingLimitVal, GarageMaster.instance.handling);
            updateBar(brakingBarParent, brakingFillSlider, brakingMarkerSlider, brakingBarValueText,
                GarageMaster.instance.brakingLimitVal, GarageMaster.instance.braking);
        }

        public void Update()
        {
            _counter -= Time.deltaTime;

            // The counter is clamped at zero and never reset, so after the first 0.5 seconds the
            // bars are refreshed on every frame.
            if (_counter <= 0.0f)
            {
                _counter = 0.0f;

                updateBar(speedBarParent, speedFillSlider, speedMarkerSlider, speedBarValueText,
                    GarageMaster.instance.speedLimitVal, GarageMaster.instance.speed);
                updateBar(handlingBarParent, handlingFillSlider, handlingMarkerSlider, handlingBarValueText,
                    GarageMaster.instance.handlingLimitVal, GarageMaster.instance.handling);
                updateBar(brakingBarParent, brakingFillSlider, brakingMarkerSlider, brakingBarValueText,
                    GarageMaster.instance.brakingLimitVal, GarageMaster.instance.braking);
                UpdateMaxSpeed();
            }
        }

        private void UpdateMaxSpeed()
        {
            // Converts the raw limit with GameData.rawToRealSpeedMultiplier; adding string.Empty
            // turns the number into display text.
            txtMaxSpeedForLT.text = GarageMaster.instance.speedLimitVal * GameData.rawToRealSpeedMultiplier + string.Empty;
        }

        public override void initializePanel()
        {
            initializeBars();
           
        }

        private void initializeBars()
        {
            // Missing elements are only logged and setup goes on; the marker sliders are not
            // checked here, and updateBar tests markerSlider for null itself.
            if (speedBarParent == null || speedFillSlider == null || speedBarValueText == null)
                Debug.LogError("Some Speed bar UI element is null");

            if (handlingBarParent == null || handlingFillSlider == null || handlingBarValueText == null)
                Debug.LogError("Some Handling bar UI element is null");

            if (brakingBarParent == null || brakingFillSlider == null || brakingBarValueText == null)
                Debug.LogError("Some Braking bar UI element is null");
        }


        public void updateBar(RectTransform parentTransform, Slider barFillSlider, Slider markerSlider, Text valueText,
            ushort garageValueMax, ushort garageValCurrent)
        {
            // Raw stats are scaled by 1/100, so a current value of 75 sets the fill to 0.75.
            var mappedValue = garageValCurrent * 0.01f;

            if (barFillSlider.value != mappedValue)
                barFillSlider.value = mappedValue;

            // The current value is passed with the ranges 0 to garageValueMax and 0 to 1, and the
            // result is the blend factor between beginColor and endColor.
            _mappedValue = UtilityMethods.getMappedValue(garageValCurrent, 0, garageValueMax, 0, 1);

            _applyColor = Color.Lerp(beginColor, endColor, _mappedValue);

            if (markerSlider != null)
            {
                // The marker uses the same 1/100 scale as the fill, so a limit of 90 puts the
                // marker at 0.9.
                markerSlider.value = garageValueMax / 100f;
            }

            valueText.text = garageValCurrent.ToString();
        }
    }
}
