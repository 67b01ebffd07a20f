/*
 * Spawn point whose direction follows the game type chosen in GameDataContainer: forward for
 * one-way games and back for two-way games. Other game types keep the direction set in the
 * inspector.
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
    public class BackSpawnPoint : BaseSpawnPoint
    {
        public void Awake()
        {
            initializeCustomMono();
            // Points the base class's childObject at this instance, so code holding a
            // BaseSpawnPoint reaches the concrete spawn point.
            childObject = this;
        }

        public void Start()
        {
            // This needs GameDataContainer.instance to be set before this Start runs.
            if (GameDataContainer.instance.GameType == GameDataContainer.GAME_TYPE.ONE_WAY)
            {
                direction = DIRECTION.FORWARD;
            }

            if (GameDataContainer.instance.GameType == GameDataContainer.GAME_TYPE.TWO_WAYS)
            {
                direction = DIRECTION.BACK;
            }
        }
    }
}
