/*
 * Shared base for spawn points. It holds the direction traffic travels from the point and a
 * reference to the concrete subclass instance.
 */
using UnityEngine;
using Assets.Source.Utilities;
using Assets.Source.Vehicles.TrafficCars;
using Assets.Source.DataControl.Traffic;
using Assets.Source.DataControl.GameData;
using Assets.Source.Game.Race;

namespace Assets.Source.Game.Components.Base
{
    public class BaseSpawnPoint : CustomMono
    {
        public enum DIRECTION { FORWARD = 0, BACK = 1 }

        public DIRECTION direction;

        public BaseSpawnPoint childObject;
    }
}
