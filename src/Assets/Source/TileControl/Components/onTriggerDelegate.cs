using Assets.Source.TileControl.Base;

namespace Assets.Source.TileControl.Components

{
	//- DELEGATES

	public delegate void onTrigger(BaseTile tile);
}
