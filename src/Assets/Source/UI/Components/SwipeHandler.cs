/*
 * Plain class, not a component, that tracks pointer drag between frames. Its owner must call
 * updateSwipe each frame before rotateObject, which spins a transform about its Y axis by the
 * smoothed horizontal drag.
 */
using UnityEngine;

namespace Assets.Source.UI.Components {
    public class SwipeHandler {
        public float dx {
            get { return _deltaX; }
        }

        public float dy {
            get { return _deltaY; }
        }

        float _deltaX;
        float _deltaY;
        float _velocity;
        float _smoothedValue;
        float _degreesToRotate;

        Vector3 _currentPosition = Vector3.zero;
        Vector3 _lastPosition = Vector3.zero;

        float _smoothDelay = 0.2f;
        float _rotationSpeed = 1000.0f;
        bool _isReset;

        public void updateSwipe() {
            if (Input.GetMouseButton(0)) {
                _currentPosition = Input.mousePosition;

                // On the first frame of a press the last position is set equal to the current one,
                // so the first delta is 0 rather than a jump from a stale position.
                if (!_isReset) {
                    _isReset = true;
                    _lastPosition = _currentPosition;
                }

                // Deltas use absolute coordinates and are clamped to ±50 pixels per frame.
                // Example: moving from x 100 to 180 gives 80, clamped to 50.
                _deltaX = Mathf.Clamp(Mathf.Abs(_currentPosition.x) - Mathf.Abs(_lastPosition.x), -50, 50);
                _deltaY = Mathf.Clamp(Mathf.Abs(_currentPosition.y) - Mathf.Abs(_lastPosition.y), -50, 50);

                _lastPosition = Input.mousePosition;
            }

            // Releasing the button zeroes both deltas and re-arms the first-frame reset.
            if (Input.GetMouseButtonUp(0)) {
                _isReset = false;
                _deltaX = 0.0f;
                _deltaY = 0.0f;
                _lastPosition = _currentPosition;
            }
        }

        public void rotateObject(ref Transform objectToRotate) {
            // Example: dx 2 gives a 2000-degree target. SmoothDamp eases toward it over about 0.2
            // seconds, and each call adds the smoothed value as rotation, so the spin slows down
            // after release instead of stopping at once.
            _degreesToRotate = _deltaX * _rotationSpeed;

            _smoothedValue = Mathf.SmoothDamp(_smoothedValue, _degreesToRotate, ref _velocity, _smoothDelay);

            objectToRotate.Rotate(new Vector3(0, _smoothedValue, 0.0f));
        }


    }
}
