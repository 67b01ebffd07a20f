/*
 * On start, logs the screen resolution and a game-load event to analytics, then asks
 * LoadingManager to load "garage".
 */
using UnityEngine;

public class StartGame : MonoBehaviour 
{

	public LoadingManager loadingManager;

	// Use this for initialization
	void Start () {
		AnalyticsHelper.GA_CustomEvent ("trackReso:" + Screen.width + "x" + Screen.height);
        AnalyticsHelper.TrackGameLoad();
        loadingManager.DoLoad("garage");

	}
	
	// Update is called once per frame
	void Update () {
	}

}
