/*
 * Fades an Image to transparent after a one-second wait, then destroys this GameObject. Awake
 * activates the image, and Start runs as a coroutine that records the image's colour and then
 * waits. Only after that wait does Update lower alpha by fadeSpeed per second and apply it.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;

using Assets.Source.UI.Base;


// The pictures are screens eg. main menu
namespace Assets.Source.UI.Components
{
    public class FadeInScreen : MonoBehaviour
    {
        public float alphaStart = 1.0f;
        public float alphaTarget = 0.0f;
        public float fadeSpeed = 2.0f;

        public Image imageToFade;

        float _currentAlpha;

        Color _originalColor;
        Color _applicationColor;

        bool _isReadyToRelease = false;

        public void Awake()
        {
            if (imageToFade == null)
            {
                Debug.LogError("Image to fade is null");
            }
            else
            {
                imageToFade.gameObject.SetActive(true);
            }
        }

        public IEnumerator Start()
        {
            _originalColor = imageToFade.color;
            _currentAlpha = alphaStart;
            // This colour is not applied until Update runs, so the image keeps its own colour
            // during the wait.
            _applicationColor = new Color(_originalColor.r, _originalColor.g, _originalColor.b, _currentAlpha);

            yield return new WaitForSeconds(1.0f);
            _isReadyToRelease = true;
        }

        public void Update()
        {
            if(!_isReadyToRelease)
            {
                return;
            }

            // Example: with alphaStart 1 and fadeSpeed 2, alpha reaches 0 about half a second
            // after the wait ends.
            _currentAlpha -= Time.deltaTime * fadeSpeed;
            _applicationColor = new Color(_originalColor.r, _originalColor.g, _originalColor.b, _currentAlpha);

            imageToFade.color = _applicationColor;

            if (_currentAlpha <= 0)
            {
                // Destroys the GameObject holding this component, which need not be the image's
                // own GameObject.
                Destroy(gameObject);
            }
        }
    }
}
