/*
 * Ties a named wheel slot to its wheel objects, its unlock state and a price, in a serializable
 * class.
 */
using System;

using UnityEngine;

namespace Assets.Source.DataControl.CarsData.Components {
    [Serializable]
    public class WheelDataSlot {
        public string slotName;

        [SerializeField]
        public WheelObjects wheelObject;

        [SerializeField]
        public WheelSpecifications wheelSpecs;

        public uint wheelprice;
    }
}
