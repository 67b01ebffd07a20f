/*
 * Serializable value holding only whether a wheel is unlocked, the part of a wheel slot that is
 * saved.
 */
using System;

using UnityEngine;

namespace Assets.Source.DataControl.CarsData.Components {
    [Serializable]
    public struct WheelSpecifications {
        public bool isUnlocked;

        public WheelSpecifications(bool isUnlocked) {
            this.isUnlocked = isUnlocked;
        }
    }
}
