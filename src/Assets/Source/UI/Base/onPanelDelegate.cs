namespace Assets.Source.UI.Base
{
	//- DELEGATES
	
	public delegate void onPanel(object val);
}
