namespace Assets.Source.UI.Base
{
	//- DELEGATES
	
	public delegate void onButton(object data);
}
