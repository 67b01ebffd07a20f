/*
 * Base for road tile prefabs. Each tile exposes the connection point where the next tile is
 * placed, can be moved or destroyed, and can broadcast a Transform through a static event shared
 * by every tile.
 */
using UnityEngine;
using Assets.Source.TileControl.Components;
using Assets.Source.Utilities;

namespace Assets.Source.TileControl.Base
{
    /// <summary>
    /// Zawiera metody i pola na temat każdego poszczególnego prefaba z kafelkami
    /// </summary>
    public abstract class BaseTile : CustomMono, ITile
    {
        public Transform tileConnectionPoint;
        public Transform edgePoint;

        public static event onTile onTileEdgeRef;

        protected abstract void initializeTile();

        protected void initializeConnectionPoint()
        {
            if(tileConnectionPoint == null)
            {
                Debug.LogError("Tile Connection Point is null");
            }
        }

        public Transform getTileConnectionPoint()
        {
            return tileConnectionPoint;
        }

        public void destroyTile()
        {
            Destroy(gameObject);
        }

        public void moveTile(Vector3 direction)
        {
            // Translate defaults to the tile's local axes, so direction is applied relative to the
            // tile's rotation.
            cTransform.Translate(direction);
        }

        protected void sendReference(Transform point)
        {
            if(onTileEdgeRef != null)
            {
                // The event is static, so every listener hears the reference of every tile.
                onTileEdgeRef(point);
            }
            else
            {
                Debug.Log("No listeners found for event 'onTileEdgeRef'");
            }
        }
    }
}
