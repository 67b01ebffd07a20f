using UnityEngine;
using Assets.Source.DataControl.Traffic;
using Assets.Source.DataControl.GameData;
using Assets.Source.Game.Race;
using Assets.Source.Vehicles.TrafficCars;
using Assets.Source.Game.Waypoints;
using Assets.Source.Vehicles.Components;
using Vehicles.Car.Components;
using Vehicles.Car;
using Assets.Source.Game.Components.Base;

namespace Assets.Source.Game.Components
{
    public class ForwardSpawnPoint : BaseSpawnPoint
    {
        public void Awake()
        {
            initializeCustomMono();
            childObject = this;
        }

        /// <summary>
        /// Both FFA_CLASSIC and TWO_WAYS give FORWARD. Other game types keep the serialized
        /// direction.
        /// </summary>
        public void Start()
        {
            if (GameDataContainer.instance.GameType == GameDataContainer.GAME_TYPE.FFA_CLASSIC ||
                GameDataContainer.instance.GameType == GameDataContainer.GAME_TYPE.TWO_WAYS)
            {
                direction = DIRECTION.FORWARD;
            }
        }
    }
}
