/*
 * Declares a purchase callback that receives its arguments as an object array.
 */
namespace Assets.Source.UI
{
	public delegate void onPurchase(object[] args);
}
