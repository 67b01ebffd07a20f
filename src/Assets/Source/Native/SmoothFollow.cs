using UnityEngine;

namespace Assets.Source.Native
{
    public class SmoothFollow : MonoBehaviour
    {
        [SerializeField] Transform target;
        [SerializeField] float rotationDamping;
        [SerializeField] float heightDamping;
        [SerializeField] float distance = 10f;
        [SerializeField] float height = 5f;

        void Start()
        {

        }
        /// <summary>
        /// LateUpdate runs after Update, so the camera uses the target's final position for the
        /// frame.
        /// </summary>
        void LateUpdate()
        {
            if (!target)
                return;

            // Set up damping of hights and degrees based on public values
            float wantedRotationAngle = target.eulerAngles.y;
            // Only yaw and height are followed; the target's pitch and roll are ignored.
            float wantedHeight = target.position.y + height;

            float currentRotationAngle = transform.eulerAngles.y;
            float currentHeight = transform.position.y;

            // The lerp factor is damping times deltaTime: damping 3 at 60 fps closes 5% of the gap
            // per frame, and factors above 1 snap.
            currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

            // Convert eulerAngles to Vector <3f y> in px Plane 
            Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

            // Reset position of camera to center of target
            transform.position = target.position;

            // Changing position by adding damping of <1f pz>
            transform.position -= currentRotation * Vector3.forward * distance;

            // Apply hight (<3f> Vector location) of camera to target vector location 
            transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

            // Change Camera rotation to always lookAt Damped Target
            transform.LookAt(target);
        }

    }
}
