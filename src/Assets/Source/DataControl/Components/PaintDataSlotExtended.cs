/*
 * Stores a paint as four float color channels plus an unlock flag in one serializable struct,
 * filled through its constructor.
 */
using System;

using UnityEngine;

namespace Assets.Source.DataControl.Components {
    [Serializable]
    public struct PaintDataSlotExtended {
        public float red;
        public float green;
        public float blue;
        public float alpha;
        public bool isUlocked;

        public PaintDataSlotExtended(float red, float green, float blue, float alpha, bool isUlocked) {
            this.red = red;
            this.green = green;
            this.blue = blue;
            this.alpha = alpha;
            this.isUlocked = isUlocked;
        }
    }
}
