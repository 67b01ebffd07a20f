/*
 * Contract for tiles that expose a Transform where the next tile connects.
 */
using UnityEngine;
using Assets.Source.TileControl.Master;

namespace Assets.Source.TileControl.Components
{
	public interface ITile
	{
		Transform getTileConnectionPoint ();
	}
}
