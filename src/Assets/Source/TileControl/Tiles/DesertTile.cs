using Assets.Source.TileControl.Base;

namespace Assets.Source.TileControl.Tiles
{
    /// <summary>
    /// Klasa odpowiedzialna za tworzenie kafelków na temat pustyni
    /// </summary>
    public class DesertTile : BaseTile
    {
        public void Awake()
        {
            initializeCustomMono();
        }

        public void Start()
        {
            // Sent in Start, after listeners have run Awake and OnEnable, so they receive this
            // tile's edge point.
            initializeTile();
        }

        protected override void initializeTile()
        {
            initializeConnectionPoint();
            sendReference(edgePoint);
        }
    }
}
