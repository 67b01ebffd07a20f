/*
 * Stores a garage wheel option's unlock state and price.
 */
using System;
using UnityEngine;

namespace Assets.Source.GarageSystem.Components
{
    [Serializable]
    public class GarageWheel : MonoBehaviour
    {
        [ShowOnly]
        public bool isUnlocked;
        [HideInInspector]
        public uint price;
    }
}
