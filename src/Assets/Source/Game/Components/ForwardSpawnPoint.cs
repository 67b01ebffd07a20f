/*
 * Spawn point that faces forward in both one-way and two-way games. It sets childObject to itself
 * in Awake so the base type can reach the concrete instance.
 */
using UnityEngine;
using Assets.Source.DataControl.Traffic;
using Assets.Source.DataControl.GameData;
using Assets.Source.Game.Race;
using Assets.Source.Vehicles.TrafficCars;
using Assets.Source.Vehicles.Components;
using Assets.Source.Game.Components.Base;

namespace Assets.Source.Game.Components
{
    public class ForwardSpawnPoint : BaseSpawnPoint
    {
        public void Awake()
        {
            initializeCustomMono();
            // Lets holders of the BaseSpawnPoint reference reach this concrete spawn point.
            childObject = this;
        }

        /// <summary>
        /// Both ONE_WAY and TWO_WAYS give FORWARD. Other game types keep the serialized
        /// direction.
        /// </summary>
        public void Start()
        {
            if (GameDataContainer.instance.GameType == GameDataContainer.GAME_TYPE.ONE_WAY ||
                GameDataContainer.instance.GameType == GameDataContainer.GAME_TYPE.TWO_WAYS)
            {
                direction = DIRECTION.FORWARD;
            }
        }
    }
}
