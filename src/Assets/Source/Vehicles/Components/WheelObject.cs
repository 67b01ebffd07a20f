using UnityEngine;

using Assets.Source.Utilities;

using Assets.Source.DataControl.GameData;


namespace Assets.Source.Vehicles.Components
{
    /// <summary> Object instanced per wheel game object
    /// </summary>
    public class WheelObject : CustomMono
    {
        #region Public Properties

        /// <summary> Assumes the role of the steering controls,
        /// so it is pivot of the wheel.
        /// </summary>
        public Transform rootTransform;

        /// <summary> Object used to inverse the spin direction
        /// </summary>
        public bool inverseSpinDirection;

        /// <summary> Time used to track the rotation influence per wheel.
        /// </summary>
        private float _time;

        #endregion
        #region Private Properties

        /// <summary> Vector used for rotation, should denote the spin
        /// influence per axis, assume the wheel default is facing downwards.
        /// </summary>
        private Vector3 wheelRotation = Vector3.zero;

        /// <summary> Vector used for wheel turn, should denote turn influence
        /// per axis.
        /// </summary>
        private Vector3 wheelTurn = Vector3.zero;

        /// <summary> This object stores the actual applied roation calculation,
        /// used to influence the spin speed of the wheel.
        /// </summary>
        private float _finalRotationValue;

        /// <summary> This object stores the multiplier, multipliers should
        /// be synced with th GameDataContainer.
        /// </summary>
        private float _multiplier;

        #endregion
        #region Unity Event Functions

        public void Awake()
        {
            initializeCustomMono();
        }

        public void Start()
        {
            initializeWheel();
        }   

        #endregion
        #region Public Methods

        /// <summary> This method updates the object root pivot, this should be set during checkout.
        /// Scene must be check synced with editor settings
        /// otherwise the order will be wrong.
        /// </summary>
        /// <param name="root"></param>
        public void setRootTransform(Transform root)
        {
            // Replaces the pivot used by turnWheel; it must be set before the first turnWheel
            // call, since turnWheel reads rootTransform directly.
            rootTransform = root;
        }
        #endregion
        #region Private Methods

        /// <summary> Used to initialize default values and properties
        /// </summary>
        private void initializeWheel()
        {
            if(rootTransform == null)
            {
                // Only logs; turnWheel still dereferences rootTransform later.
                Debug.LogError("Root transform is null");
            }
        }

        /// <summary> This method is used to apply proper spin relative to passed value
        /// </summary>
        public void spinWheel(float rotationSpeed)
        {
            // Read on every call, so a change in GameDataContainer applies from the next frame.
            _multiplier = GameDataContainer.instance.wheelRotationMultiplier;
            _time = Time.deltaTime;
            // Degrees for this frame. Example: speed 20, deltaTime 0.02, multiplier 10 gives 4
            // degrees.
            _finalRotationValue = rotationSpeed * _time * _multiplier;
            wheelRotation.x = inverseSpinDirection ? _finalRotationValue : -_finalRotationValue;
            // Rotate is relative, so the spin accumulates frame after frame about local x.
            cTransform.Rotate(wheelRotation, Space.Self);
        }

        /// <summary> This method is used to apply proper turn direction and turn speed,
        /// both controllable via the unity inspector.
        /// </summary>
        /// <param name="turnAmount"></param>
        public void turnWheel(float turnAmount)
        {
            _time = Time.deltaTime;
            wheelTurn.y = turnAmount;
            // The current z is kept and x is always 0, so only the yaw is replaced.
            wheelTurn.z = rootTransform.localRotation.eulerAngles.z;
            // Sets the rotation relative to the car outright, so turnAmount is an absolute yaw
            // off the car's heading, not a per-frame delta.
            rootTransform.localRotation = Quaternion.Euler(wheelTurn);
        }

        #endregion
    }
}
