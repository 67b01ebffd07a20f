// Stand-in for UnityEngine.UI: the graphics and controls keep their state; a click on an interactable
// Button fires onClick, Slider clamps its value, Toggle reports changes (and has the private Set the game
// finds by reflection), one toggle of a group is on.
using System;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    public class Graphic : UIBehaviour {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
        public bool fillClockwise = true;
        [SerializeField] float m_FillAmount = 1;
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class Text : MaskableGraphic {
        public string text = "";
        public int fontSize = 14;
    }

    [Serializable]
    public struct SpriteState {
        public Sprite highlightedSprite, pressedSprite, disabledSprite;
    }

    public class Selectable : UIBehaviour {
        public SpriteState spriteState;
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
    }

    public class Button : Selectable, IPointerClickHandler {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>
        /// This stub ignores which pointer button clicked and fires onClick for any of them, while
        /// Unity's Button responds only to the left button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) {
            if (isActiveAndEnabled && interactable) onClick.Invoke();
        }
    }

    public class Slider : Selectable {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue;
        public float maxValue = 1;
        [SerializeField] float m_Value;
        public float value {
            get { return m_Value; }
            set {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class ToggleGroup : UIBehaviour { }

    public class Toggle : Selectable, IPointerClickHandler {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        public ToggleGroup group;
        [SerializeField] bool m_IsOn;
        public bool isOn { get { return m_IsOn; } set { Set(value, true); } }
        // In a group, the toggle turned on turns the others off, and the one that is on stays on.
        void Set(bool value, bool sendCallback) {
            if (m_IsOn == value) return;
            m_IsOn = value;
            // A group in this stub always keeps one toggle on and has no allowSwitchOff setting,
            // unlike Unity's ToggleGroup, which lets every toggle go off when allowSwitchOff is
            // set.
            if (group != null) {
                Toggle[] others = FindObjectsOfType<Toggle>().Where(t => t != this && t.group == group).ToArray();
                if (!m_IsOn && !others.Any(t => t.m_IsOn)) m_IsOn = true;
                else if (m_IsOn) foreach (Toggle t in others) t.Set(false, sendCallback);
            }
            if (sendCallback) onValueChanged.Invoke(m_IsOn);
        }
        public void OnPointerClick(PointerEventData eventData) {
            if (isActiveAndEnabled && interactable) isOn = !isOn;
        }
    }

    public class GraphicRaycaster : BaseRaycaster { }
}
