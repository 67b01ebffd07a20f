/*
 * Contract for a master that owns a spawner and a motor and creates tile modules.
 */
using Assets.Source.TileControl.System;

namespace Assets.Source.TileControl.Components
{
	public interface ITilesMaster
	{
		TilesSpawner tilesSpawner {get; set;}
		TilesMotor tilesMotor {get; set;}
		void createTileModules();
	}
}
