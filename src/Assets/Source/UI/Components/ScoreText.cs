/*
 * Floating 3D score text. The newest instance becomes ScoreText.instance and destroys the previous
 * instance's object. initializeText shows "+ value", enlarges the font, turns the text to face the
 * main camera and destroys it after four seconds.
 */
using UnityEngine;

using Assets.Source.Utilities;

namespace Assets.Source.UI.Components {
    [RequireComponent(typeof(UnityEngine.TextMesh))]
    public class ScoreText : CustomMono {
        public static ScoreText instance = null;

        string _text;

        TextMesh _textMesh;

        public void Awake() {
            // Unlike ScorePopUp, the newest instance wins here and the older one is removed.
            if (instance != null && instance != this) {
                DestroyImmediate(instance.gameObject);
            }
            instance = this;
            initializeCustomMono();

            _textMesh = GetComponent<TextMesh>();
        }

        public void initializeText(object text, int fontSize) {
            _text = string.Format("+ {0}", text.ToString());
            _textMesh.text = _text;
            // fontSize is added to the current size, not set as the size, so calling this twice
            // enlarges the font twice.
            _textMesh.fontSize = _textMesh.fontSize + fontSize;

            cGameObject.name = "TextMeshScore_" + GetInstanceID().ToString();
            // Aligns forward with the camera's forward so the text faces the same way as the view.
            // Camera.main must exist.
            cTransform.rotation = Quaternion.LookRotation(Camera.main.transform.forward, Vector3.up);
            Destroy(this.gameObject, 4.0f);
        }
    }
}
