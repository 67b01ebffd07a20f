/*
 * Adds a Toggle.Set extension that calls Toggle's non-public two-argument Set through reflection,
 * looked up once in the static constructor, so isOn can change with or without firing the
 * value-changed callback.
 */
using System.Reflection;
using UnityEngine.UI;

public static class UISetExtensions 
{
	private static MethodInfo toggleSetMethod;

	static UISetExtensions ()
	{
		// Store reference to the Toggle.Set method when initialized
		MethodInfo[] methods = typeof(Toggle).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic);
		for(int i = 0; i < methods.Length; i++)
		{
			if(methods[i].Name == "Set" && methods[i].GetParameters().Length == 2)
			{
				toggleSetMethod = methods[i];
				break;
			}
		}
	}

	public static void Set (this Toggle instance, bool value, bool sendCallback)
	{
		// Invoke the Toggle.Set method with the given parameters as arguments
		toggleSetMethod.Invoke(instance, new object[] { value, sendCallback });
	}

}
