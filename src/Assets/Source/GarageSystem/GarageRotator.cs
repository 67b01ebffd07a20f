/*
 * Spins the object it is attached to around its own Y axis every frame, at ratationSpeed degrees
 * per second, scaled by frame time so the speed does not depend on frame rate.
 */
using UnityEngine;

namespace Assets.Source.GarageSystem {
    public class GarageRotator : MonoBehaviour {

        private Transform owner;
        public float ratationSpeed = 5;
        private float time;
        private Vector3 rotationDir = Vector3.zero;

        public void Start() {
            owner = this.transform;
        }

        public void Update () {
            autoRotate();
        }

        private void autoRotate() {
            time = Time.deltaTime;
            rotationDir = new Vector3(0, time * ratationSpeed, 0);
            owner.Rotate(rotationDir, Space.Self);
        }

    }

}
