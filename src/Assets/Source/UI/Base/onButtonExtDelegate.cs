namespace Assets.Source.UI.Base
{
	//- DELEGATES
	
	public delegate void onButtonExt (object[] datas);
}
