/*
 * Holds keyed MELRALIXSetting assets and exposes a lazily found instance, searched for in the
 * scene first and then loaded from Resources by name.
 */
using UnityEngine;

public class MELRALIXProjectSetting : MonoBehaviour {
	public LDGDProjectSettingMeta[] settings;
	static MELRALIXProjectSetting instance_;
	public static MELRALIXProjectSetting Instance
					{
						get
						{
	                        if(instance_ == null ) 
							{
						   		var fInstance = (MELRALIXProjectSetting)FindObjectOfType(typeof(MELRALIXProjectSetting));
							   if(fInstance == null)
							   {
								   fInstance = (MELRALIXProjectSetting)Resources.Load("MELRALIXProjectSetting", typeof(MELRALIXProjectSetting));
							   }
							
								instance_ = fInstance;
							}
						return instance_;
						} 
	}
	public MELRALIXSetting Get() 
	{
		return Get("ledun");
	}
	
	/// <summary>
	/// Linear search that returns the first entry whose key matches exactly, or null when none
	/// does; Get() uses the fixed key shown.
	/// </summary>
	public MELRALIXSetting Get(string key) 
	{
		foreach(var i in settings) 
		{
			if(i.key == key) 
			{
			   return i.settings;
			}
		}
		return null;
	}
	
	[System.Serializable]
		public class LDGDProjectSettingMeta 
		{
			public string key;
			public MELRALIXSetting settings;
		}
}
