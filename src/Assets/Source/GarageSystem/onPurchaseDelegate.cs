namespace Assets.Source.GarageSystem
{
	//- DELEGATES


	public delegate void onPurchase(int cash, int dia);
}
