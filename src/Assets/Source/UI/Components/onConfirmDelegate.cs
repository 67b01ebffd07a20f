/*
 * Declares cancel and confirm callbacks, each taking one untyped object value.
 */
namespace Assets.Source.UI.Components
{
	//- DELEGATES

	public delegate void onCancel(object val);
	public delegate void onConfirm(object val);
}
