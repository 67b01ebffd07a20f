/*
 * Holds the tuning values a race reads, grouped under Inspector headers: game and world type,
 * spawn and tilt settings, gear ratios, speed, handling and braking ranges, tile pools and traffic
 * settings. initializeContainer publishes the component through the static instance field. Other
 * code can therefore reach it only after DataMaster has initialized its containers. getTile picks
 * a random road tile prefab from the array for the current world type.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using Assets.Source.DataControl.Base;
using Assets.Source.TileControl.Base;

namespace Assets.Source.DataControl.GameData {
    public class GameDataContainer : BaseDataContainer {

        public static GameDataContainer instance;

        /// <summary>
        /// Explicit 0 and 1 values keep each member's underlying number fixed even if the members
        /// are reordered.
        /// </summary>
        public enum GAME_TYPE {
            ONE_WAY     = 0,
            TWO_WAYS    = 1
        }

        public enum WORLD_TYPE {
            WORLD_A,
            WORLD_B
        }

        [Header("Game type")]
        public GAME_TYPE gameType;

        [Header("Player car spawn data")]
        public float wheelTurnAngle     = 20;
        public float vehicleMass        = 1000;
        public float yAxisSpawnOffset   = 0.075f;

        /// <summary>
        /// Range limits only the Inspector slider; values set from code are not clamped.
        /// </summary>
        [Range(0.1f, 1)]
        public float forwardTiltAmount  = 0.4f;

        [Range(0.1f, 30)]
        public float sideTiltAmount     = 10;

        [Header("Gearbox values")]
        public float[] gearsRatios;

        [Header("Speed control")]
        public float tilesMoveSpeed             = 10;
        public float wheelRotationMultiplier    = 150;
        public float minSpeedMappedApplyVal     = 10;
        public float maxSpeedMappedApplyVal     = 20;
        public float dropSpeedIntensity         = 0.1f;

        [Header("Handling control")]
        public float translateSpeed             = 0.4f;
        public float minHandlingMappedApplyVal  = 1;
        public float maxHandlingMappedApplyVal  = 2;
        public float steerBodyTurnAngle         = 5;

        [Header("Braking control")]
        public float minBrakingMappedApplyVal   = 0.5f;
        public float maxBrakingMappedApplyVal   = 1.5f;
        public float brakingAmplifierValue      = 1;

        [Header("Tile control")]
        public byte tilesPoolSize = 3;
        public BaseTile[] tilesWorldA_Prefabs;
        public BaseTile[] tilesWorldB_Prefabs;
        public WORLD_TYPE worldType;

        [Header("Traffic Cars settings")]
        public float spawnDelayTimer        = 3;
        public float startSpawnSpeed        = 50;
        public int trafficPoolSize          = 50;

        public GAME_TYPE GameType {
            get { return gameType; }
            set { gameType = value; }
        }

        public override void initializeContainer() {
            instance = this;
        }

        /// <summary>
        /// Random.Range with int bounds excludes the upper one, so with 3 prefabs the index is 0, 1
        /// or 2. Each world's array therefore needs at least one prefab. Null is returned only when
        /// worldType holds a value outside both named members.
        /// </summary>
        public BaseTile getTile() {
            switch(worldType) {
                case WORLD_TYPE.WORLD_A:
                    return tilesWorldA_Prefabs[UnityEngine.Random.Range(0, tilesWorldA_Prefabs.Length)];
                case WORLD_TYPE.WORLD_B:
                    return tilesWorldB_Prefabs[UnityEngine.Random.Range(0, tilesWorldB_Prefabs.Length)];
            }
            return null;
        }
    }
}
