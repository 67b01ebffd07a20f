/*
 * Slides a popup each frame from its start position toward toLocater's position using SmoothDamp.
 * destroyPopUp puts it back at the start position and hides rootPopUpPanel.
 */
using UnityEngine;
using UnityEngine.UI;

using Assets.Source.Utilities;

namespace Assets.Source.UI.Components
{
    public class PopUpDropper : MonoBehaviour
    {
        public GameObject rootPopUpPanel;
        public RectTransform toLocater;
        public RectTransform thisTransform;

        Vector3 toPosition;
        Vector3 currentPosition;
        Vector3 resultPosition;

        public float snapSpeed = 5.0f;
        Vector3 velocityVector = Vector3.zero;

        Vector3 fromPos;

        public void Awake()
        {
            if (rootPopUpPanel == null || toLocater == null || thisTransform == null)
            {
                Debug.LogError("Some references are null");
            }
        }

        public void Start()
        {
            // Overwrites the inspector reference with this object's own RectTransform, so the
            // inspector value matters only for the Awake null check.
            thisTransform = GetComponent<RectTransform>();
            // The target is read once here, so moving toLocater later does not change where the
            // popup goes.
            toPosition = toLocater.position;
            fromPos = transform.position;
        }

        public void Update()
        {
            currentPosition = thisTransform.position;

            resultPosition = currentPosition;
            // snapSpeed is SmoothDamp's smoothing time in seconds, so a larger value gives a
            // slower approach. velocityVector carries the speed from one frame to the next.
            resultPosition = Vector3.SmoothDamp(resultPosition, toPosition, ref velocityVector, snapSpeed);

            transform.position = resultPosition;
        }

        public void destroyPopUp()
        {
            // velocityVector is not reset here, so any speed left over carries into the next time
            // the panel is shown.
            thisTransform.position = fromPos;
            rootPopUpPanel.SetActive(false);
        }
    }
}
