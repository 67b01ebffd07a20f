/*
 * Holds a car's three upgradeable stats and its unlock state as a serializable value type. The
 * second constructor clamps each stat into its own range, from the default value up to the limit.
 */
using System;

using UnityEngine;

namespace Assets.Source.DataControl.CarsData.Components {
    [Serializable]
    public struct CarSpecifications {
        public ushort speed;
        public ushort handling;
        public ushort braking;
        public bool isUnlocked;

        public CarSpecifications(ushort speed, ushort handling, ushort braking, bool isUnlocked) {
            this.speed      = speed;
            this.handling   = handling;
            this.braking    = braking;
            this.isUnlocked = isUnlocked;
        }

        /// <summary>
        /// Each stat is clamped the same way, with the limit tested first. For default 100 and
        /// limit 200, a speed of 250 becomes 200, 50 becomes 100 and 150 stays 150. If a default is
        /// set above its limit, a value above the limit still gets the limit.
        /// </summary>
        public CarSpecifications(ushort speedDefaultVal, ushort speedLimitVal, ushort speed, ushort handlingDefaultVal, ushort handlingLimitVal, ushort handling, ushort brakingDefaultVal, ushort brakingLimitVal, ushort braking, bool isUnlocked, uint price, uint diaprice) {
            if(speed > speedLimitVal)               this.speed      = speedLimitVal;
            else if(speed < speedDefaultVal)        this.speed      = speedDefaultVal;
            else                                    this.speed      = speed;

            if(handling > handlingLimitVal)         this.handling   = handlingLimitVal;
            else if(handling < handlingDefaultVal)  this.handling   = handlingDefaultVal;
            else                                    this.handling   = handling;

            if(braking > brakingLimitVal)           this.braking    = brakingLimitVal;
            else if(braking < brakingDefaultVal)    this.braking    = brakingDefaultVal;
            else                                    this.braking    = braking;

            this.isUnlocked = isUnlocked;
        }
    }
}
