using UnityEngine;
using System.Collections.Generic;

using System;

/// <summary>
/// Wrapper over GameAnalytics design events. Event IDs are colon-separated progression steps.
/// </summary>
public class AnalyticsHelper : MonoBehaviour {

	// track any event once
	static HashSet<string> eventused = new HashSet<string>();

	/// <summary>
	/// Events - Value: This is value of the event
	/// </summary>
	/// <param name="str"></param>
	/// <param name="val"></param>
	public static void GA_CustomEvent(string str, float val)
	{
		// Value overload. AccidentPreventer passes the diamond cost paid here.
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent (str, val);
	}

	/// <summary>
	/// Events - Simple: This is simple event without value
	/// </summary>
	/// <param name="str"></param>
	public static void GA_CustomEvent(string str)
	{
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent (str);
	}

	/// <summary>
	/// The set is static and in memory only, so "once" means once per app run. After a restart the
	/// event is logged again.
	/// </summary>
	static void OneTimeEventTrack(string str)
	{
		if(!eventused.Contains(str))
		{
			GA_CustomEvent(str);
			eventused.Add(str);
			Debug.Log("Onetime event <" + str + "> logged.");
		}
		else
		{
			Debug.Log("Event <" + str + "> already used.");
		}
	}

	/// <summary>
	/// Track quit points
	/// </summary>
	public void TrackAccidentContinueQuitByUser()
	{		
		GA_CustomEvent("accidentcontinueprogression:quit");
	}


	/// <summary>
	/// Track quit points
	/// </summary>
	public void TrackWatchVideoDoubleRewardQuitByUser()
	{		
		GA_CustomEvent("doublevideoprogression:menuplayquit");
	}

	/// <summary>
	/// Track quit points
	/// </summary>
	public void TrackQuitStarterPack()
	{		
		GA_CustomEvent("starterpackprogression:packquit");
	}

	/// <summary>
	/// Track opening the store
	/// </summary>
	public void TrackOpenIAPStore()
	{		
		GA_CustomEvent("storeprogression:openstore");
	}

	/// <summary>
	/// Track quit points
	/// </summary>
	public void TrackQuitIAPStore()
	{		
		GA_CustomEvent("storeprogression:quitstore");
	}

	/// <summary>
	/// Track restart clicks
	/// </summary>
	public void TrackRestartClick()
	{		
		GA_CustomEvent("gameplay:restart");
	}


	/// <summary>
	/// Track the first game load (once)
	/// </summary>
	public static void TrackGameLoad()
	{		
		// Static, like TrackGametypeSelect and TrackLocationSelect, so it can be called without an
		// instance. The other trackers are instance methods.
		OneTimeEventTrack("menuprogression:initloaded");
	}

	/// <summary>
	/// Track the menu play click (once)
	/// </summary>
	public void TrackMenuPlay()
	{		
		OneTimeEventTrack("menuprogression:menuplayclicked");
	}

	/// <summary>
	/// Track the garage play click (once)
	/// </summary>
	public void TrackGaragePlay()
	{		
		OneTimeEventTrack("menuprogression:garageplayclicked");
	}

	/// <summary>
	/// Track the game type selection (once)
	/// </summary>
	public static void TrackGametypeSelect()
	{		
		OneTimeEventTrack("menuprogression:gametypechosen");
	}

	/// <summary>
	/// Track the location selection (once)
	/// </summary>
	public static void TrackLocationSelect()
	{		
		OneTimeEventTrack("menuprogression:locationchosen");
	}

	
}
