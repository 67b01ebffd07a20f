namespace Assets.Source.Game.Components
{
	//- DELEGATES

	public delegate void onEnableTrigger();
}
