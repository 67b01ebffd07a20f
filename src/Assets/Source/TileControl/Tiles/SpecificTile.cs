/*
 * Tile variant that, once started, checks its connection point and broadcasts its edgePoint to
 * listeners of BaseTile's static onTileEdgeRef event.
 */
using UnityEngine;
using Assets.Source.TileControl.Base;

namespace Assets.Source.TileControl.Tiles
{
    /// <summary>
    /// Klasa odpowiedzialna za tworzenie kafelków na temat specjalny
    /// </summary>
    public class SpecificTile : BaseTile
    {
        public void Awake()
        {
            initializeCustomMono();
        }

        public void Start()
        {
            initializeTile();
        }

        protected override void initializeTile()
        {
            initializeConnectionPoint();
            sendReference(edgePoint);
        }
    }
}
