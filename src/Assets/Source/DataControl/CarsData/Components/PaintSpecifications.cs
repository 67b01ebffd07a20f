/*
 * Serializable value holding only whether a paint is unlocked, the part that gets saved.
 */
using System;

namespace Assets.Source.DataControl.CarsData.Components {
    [Serializable]
    public struct PaintSpecifications {
        public bool isUnlocked;

        public PaintSpecifications(bool isUnlocked) {
            this.isUnlocked = isUnlocked;
        }
    }
}
