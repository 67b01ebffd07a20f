using UnityEngine;

namespace Assets.Source.InputSystem.Components {

    /// <summary>
    /// Marks the object whose RectTransform is the touch area of a steer button.
    /// </summary>
    public class ClickableRegion : MonoBehaviour {
    }
}
