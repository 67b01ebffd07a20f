using UnityEngine;

public class StartGame : MonoBehaviour 
{

	public LoadingManager loadingManager;

	// Use this for initialization
	void Start () {
		int w = Screen.width;
		int h = Screen.height;

		AnalyticsHelper.GA_CustomEvent ("trackReso:" + w + "x" + h);
        AnalyticsHelper.TrackGameLoad();
        loadingManager.DoLoad("garage");

	}
	
	// Update is called once per frame
	void Update () {
	}

}
