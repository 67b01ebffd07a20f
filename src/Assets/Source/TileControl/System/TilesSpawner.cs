/*
 * Creates road tiles from prefabs picked by GameDataContainer.getTile, parents them under the
 * master's tilesParent and appends them to the master's tiles list, which the motor then moves.
 * The first batch is laid end to end along z. After that, relocateTileToTopStack moves a passed
 * tile to the connection point of the tile before it in the list, wrapping from the first tile to
 * the last, so the list acts as a ring. initializeTilesModule must run before any spawning,
 * because it caches tilesParent.
 */
using System;
using UnityEngine;
using Assets.Source.DataControl.GameData;
using Assets.Source.TileControl.Base;
using Assets.Source.TileControl.Components;
using Assets.Source.TileControl.Master;

namespace Assets.Source.TileControl.System
{
    /// <summary>
    /// Odpowiedzialny za tworzenie kafelków, na podstawie podanych ustawień w menadżerze
    /// </summary>
    public class TilesSpawner : ITilesModule
    {
        private TilesMaster _tilesMaster;

        private GameObject tilePrefab;
        private Transform tilesParent;
        private Vector3 topStackTileSpawnPos;

        public TilesMaster tilesMaster
        {
            get
            {
                return _tilesMaster;
            }
            set
            {
                _tilesMaster = value;
            }
        }

        public void initializeTilesModule(TilesMaster master)
        {
            tilesMaster = master;
            tilesParent = tilesMaster.getTilesParent();
        }

        public void updateTilesModule() { }
        
        /// <summary>
        /// Pierwsza generacja kafelków, ciągła pozycja na osi Z
        /// </summary>
        /// <param name="amount"></param>
        public void spawnFirstTiles(byte amount)
        {
            byte i = 0;
            for(i = 0; i < amount; i++)
            {
                // The prefab is fetched again for each tile.
                tilePrefab = GameDataContainer.instance.getTile().gameObject;
                
                BaseTile tilePrefabRef = tilePrefab.GetComponent<BaseTile>();
                // Position is the prefab's connection point position scaled by the index. With the
                // point at (0, 0, 30), tiles land at z 0, 30, 60 and so on.
                Vector3 position = tilePrefabRef.getTileConnectionPoint().position * i;

                spawnTile(tilePrefab, position, "Tile_" + i);
            }
        }

        /// <summary>
        /// Generacja pojedynczego kafelka na podstawie pozycji poprzedniego
        /// </summary>
        public void spawnAdditionalTile()
        {
            tilePrefab = GameDataContainer.instance.getTile().gameObject;

            // Needs at least one tile in the list. The new tile goes at the last tile's connection
            // point.
            byte lastIndex = (byte)(tilesMaster.tiles.Count - 1);
            BaseTile lastTile = tilesMaster.tiles[lastIndex];
            Vector3 position = lastTile.getTileConnectionPoint().position;

            spawnTile(tilePrefab, position, "Tile_" + lastIndex);
        }

        public void removeTileFromList(BaseTile tile)
        {
            if(tilesMaster.tiles.Contains(tile))
            {
                tilesMaster.tiles.RemoveAt(tilesMaster.tiles.IndexOf(tile));
            }
        }

        /// <summary>
        /// Przenieś kafelek na górę stosu, za punkt połączenia poprzedniego kafelka
        /// </summary>
        /// <param name="tile"></param>
        public void relocateTileToTopStack(BaseTile tile)
        {
            int currentIndex = tilesMaster.tiles.IndexOf(tile);
            // Worked case with tiles A, B, C: A is passed and goes behind C, then B goes behind A,
            // then C behind B. The list order itself never changes.
            int topIndex = (currentIndex == 0) ? tilesMaster.tiles.Count - 1 : currentIndex - 1;

            topStackTileSpawnPos = tilesMaster.tiles[topIndex].getTileConnectionPoint().position;
            tile.transform.position = topStackTileSpawnPos;

            // Reactivates tiles that were switched off, for example by TilesTrigger's
            // disableAndRelocate.
            if (!tile.gameObject.activeSelf)
            {
                tile.gameObject.SetActive(true);
            }
        }

        private void addTileToList(BaseTile tile)
        {
            // Duplicates are skipped.
            if(!_tilesMaster.tiles.Contains(tile))
            {
                _tilesMaster.tiles.Add(tile);    
            }
        }
        
        /// <summary>
        /// Spawned obiekta na podstawie podanych parametrów
        /// </summary>
        /// <param name="tilePrefab"></param>
        /// <param name="position"></param>
        /// <param name="name"></param>
        private void spawnTile(GameObject tilePrefab, Vector3 position, string name)
        {
            GameObject newTile = MonoBehaviour.Instantiate(tilePrefab, position, Quaternion.identity);

            newTile.name = name;
            // Assigning parent keeps the world position given to Instantiate.
            newTile.transform.parent = tilesParent;

            addTileToList(newTile.GetComponent<BaseTile>());
        }

        /// <summary>
        /// Sprawdź czy podany kafelek nie wyjechał poza punkt połączenia, jeśli tak to przenieś go na wierzch stosu
        /// </summary>
        private void preventTileFromLeaving()
        {
            BaseTile tile = tilesMaster.tiles[0];
            Transform targetPoint = tile.getTileConnectionPoint();

            Vector3 targetPointPosition = targetPoint.position;
            float targetPointLocalPositionZ = targetPoint.localPosition.z;
            float targetPointDistance = targetPointPosition.magnitude;

            // Relocates tiles[0] once its connection point's distance from the world origin
            // exceeds the point's local z; for example, with local z 30 this happens beyond 30
            // units.
            if (targetPointDistance > targetPointLocalPositionZ)
            {
                relocateTileToTopStack(tile);
            }
        }
    }
}
