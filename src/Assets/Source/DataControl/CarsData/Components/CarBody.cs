/*
 * A car's body transform, mesh renderer and paint colour, kept together.
 */
using System;

using UnityEngine;

namespace Assets.Source.DataControl.CarsData.Components {
    [Serializable]
    public struct CarBody {
        public Transform vehicleBodyTransform;
        public MeshRenderer vehicleMesh;
        public Color paintColor;
    }
}
