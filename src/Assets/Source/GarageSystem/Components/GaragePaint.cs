/*
 * Stores one garage paint option: its colour, price and whether it is unlocked.
 */
using UnityEngine;

namespace Assets.Source.GarageSystem.Components
{
    public class GaragePaint : MonoBehaviour
    {
        [ShowOnly]
        public bool isUnlocked;
        [HideInInspector]
        public uint price;
        public Color paintColor;

    }
}
