using Assets.Source.TileControl.Base;

namespace Assets.Source.TileControl.Tiles
{
    /// <summary>
    /// Klasa odpowiedzialna za tworzenie kafelków na temat trawy
    /// </summary>
    public class GrassTile : BaseTile
    {
        public void Awake()
        {
            initializeCustomMono();
        }

        public void Start()
        {
            // The edge point is sent from Start, once subscribers set up in Awake or OnEnable are
            // already listening.
            initializeTile();
        }

        protected override void initializeTile()
        {
            initializeConnectionPoint();
            sendReference(edgePoint);
        }
    }
}
