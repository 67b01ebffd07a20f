/*
 * Owns the endless road. Awake checks tilesParent. Start builds the spawner and motor modules and
 * spawns the first tilesPoolSize tiles. Update runs the modules each frame while RaceMaster
 * reports the game on. The tiles list is shared with both modules: the spawner fills it and the
 * motor moves every entry. While enabled, the master listens to TilesTrigger's static event and
 * hands each passed tile to the spawner, which moves it to the front of the road, so a fixed pool
 * of tiles is reused.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Source.Game.Race;
using Assets.Source.TileControl.Base;
using Assets.Source.TileControl.Components;
using Assets.Source.TileControl.System;
using Assets.Source.Utilities;

namespace Assets.Source.TileControl.Master
{
    /// <summary>
    /// Zajmuje się kreowaniem i zarządzaniem nowymi kafelkami pod naszą nawierzchnię
    /// </summary>
    public class TilesMaster : CustomMono, ITilesMaster, IMessaging
    {
        private TilesSpawner _tileSpawner;
        private TilesMotor _tileMotor;

        private ITilesModule[] modules;

        public Transform tilesParent;
        public List<BaseTile> tiles = new List<BaseTile>();

        public List<BaseTile> tilesObjects = new List<BaseTile>();

        public TilesSpawner tilesSpawner
        {
            get
            {
                return _tileSpawner;
            }
            set
            {
                _tileSpawner = value;
            }
        }

        public TilesMotor tilesMotor
        {
            get
            {
                return _tileMotor;
            }
            set
            {
                _tileMotor = value;
            }
        }

        public void OnEnable()
        {
            subscribe();
        }

        public void OnDisable()
        {
            unsubscribe();
        }

        public void Awake()
        {
            initializeCustomMono();
            initializeElements();
        }

        public void Start()
        {
            createTileModules();
            createTiles();
        }

        public void Update()
        {
            // Null check first: without a RaceMaster, no module runs.
            if (RaceMaster.instance != null)
            {
                if (RaceMaster.instance.IsGameOn)
                {
                    updateModules(modules);
                }
            }
        }

        /// <summary>
        /// Aktualizacja wszystkich modułów w tablicy żeby pozbyć się na dobre Update'ów
        /// </summary>
        /// <param name="modules"></param>
        private void updateModules(ITilesModule[] modules)
        {
            // Modules run in array order, spawner then motor.
            foreach(ITilesModule module in modules)
            {
                module.updateTilesModule();
            }
        }

        private void initializeElements()
        {
            if(tilesParent == null)
            {
                Debug.LogError("Tiles Parent is null");
            }
        }

        /// <summary>
        /// Tworzy wszystkie instancje dostępnych modułów
        /// </summary>
        public void createTileModules()
        {
            tilesSpawner = new TilesSpawner();
            tilesMotor = new TilesMotor();

            // The spawner caches tilesParent here, so tilesParent must be assigned before Start.
            tilesSpawner.initializeTilesModule(this);
            tilesMotor.initializeTilesModule(this);

            modules = new ITilesModule[] { tilesSpawner, tilesMotor };
        }

        /// <summary>
        /// Tworzy rozmiar podany w danych gry stosu pierwszych kafelków
        /// </summary>
        private void createTiles()
        {
            // Pool size is a byte, so at most 255 tiles.
            byte poolSize = DataControl.GameData.GameDataContainer.instance.tilesPoolSize;
            tilesSpawner.spawnFirstTiles(poolSize);
        }

        /// <summary>
        /// Przenosi wybrany kafelek na wierzch stosu, tak żeby nasza nawierzchnia sie nie kończyła
        /// </summary>
        /// <param name="tile"></param>
        private void recycleTiles(BaseTile tile)
        {
            // The tile must be in tiles. Relocation places it at the connection point of the tile
            // before it in the list.
            tilesSpawner.relocateTileToTopStack(tile);
        }

        public Transform getTilesParent()
        {
            return tilesParent;
        }

        public void subscribe()
        {
            // Each enable adds one handler and each disable removes it, so the static event does
            // not keep calling this object while it is disabled.
            TilesTrigger.onTriggerEnter += recycleTiles;
        }

        public void unsubscribe()
        {
            TilesTrigger.onTriggerEnter -= recycleTiles;
        }

    }
}
