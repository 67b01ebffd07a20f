using UnityEngine;

namespace Assets.Source.Utilities
{
    /// <summary>
    /// MonoBehaviour base that caches the object's own components once, on initializeCustomMono.
    /// Components missing from the object stay null.
    /// </summary>
    public class CustomMono : MonoBehaviour
    {
        [HideInInspector]
        public Transform cTransform;

        [HideInInspector]
        public GameObject cGameObject;

        [HideInInspector]
        public Rigidbody cRigidBody;

        [HideInInspector]
        public BoxCollider cBoxCollider;

        protected void initializeCustomMono()
        {
            cTransform = transform;
            cGameObject = gameObject;
            cRigidBody = GetComponent<Rigidbody>();
            cBoxCollider = GetComponent<BoxCollider>();
        }
    }
}
