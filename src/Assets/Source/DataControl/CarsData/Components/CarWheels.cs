/*
 * A car's list of axles and the angle its wheels turn.
 */
using System;
using System.Collections.Generic;

using Assets.Source.Vehicles.Components;

namespace Assets.Source.DataControl.CarsData.Components {
    [Serializable]
    public struct CarWheels {
        public List<Axle> axles;
        public float wheelTurnAngle;
    }
}
