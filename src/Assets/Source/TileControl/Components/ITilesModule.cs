/*
 * Contract for modules initialized with a TilesMaster and then updated through updateTilesModule.
 */
using Assets.Source.TileControl.Master;

namespace Assets.Source.TileControl.Components
{
	public interface ITilesModule
	{
		TilesMaster tilesMaster {get; set;}
		void initializeTilesModule(TilesMaster master);
		void updateTilesModule();
	}
}
