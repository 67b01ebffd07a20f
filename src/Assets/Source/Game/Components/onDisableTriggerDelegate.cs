using UnityEngine;

namespace Assets.Source.Game.Components
{
	//- DELEGATES

	public delegate void onDisableTrigger(GameObject trafficCar);
}
