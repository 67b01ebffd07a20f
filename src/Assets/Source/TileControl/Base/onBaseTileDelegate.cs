/*
 * Declares a tile callback type that takes one untyped object argument.
 */
namespace Assets.Source.TileControl.Base
{
	public delegate void onTile(object val);
}
