/*
 * Groups one car's named slot with its object, its player-changeable specs and its fixed car data,
 * for Inspector serialization.
 */
using System;

using UnityEngine;

namespace Assets.Source.DataControl.CarsData.Components {
    [Serializable]
    public class CarDataSlot {
        public string slotName;

        [SerializeField]
        public CarObject carObject;

        [SerializeField]
        public CarSpecifications carSpecs;

        [SerializeField]
        public PermanentCarData carData;
    }
}
