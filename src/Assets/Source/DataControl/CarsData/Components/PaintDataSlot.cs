/*
 * Ties a named paint slot to its paint object, its unlock state and a price, in a serializable
 * class.
 */
using System;

using UnityEngine;

namespace Assets.Source.DataControl.CarsData.Components {
    [Serializable]
    public class PaintDataSlot {
        public string slotName;

        [SerializeField]
        public PaintObject paintObject;

        [SerializeField]
        public PaintSpecifications paintSpecs;

        public uint paintprice;
    }
}
