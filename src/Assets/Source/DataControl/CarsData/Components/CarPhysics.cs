/*
 * Mass plus forward and side tilt amounts for a car.
 */
using System;

namespace Assets.Source.DataControl.CarsData.Components {
    [Serializable]
    public struct CarPhysics {
        public float vehicleMass;
        public float forwardTiltAmount;
        public float sideTiltAmount;
    }
}
