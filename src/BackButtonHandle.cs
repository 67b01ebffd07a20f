using UnityEngine;

public class BackButtonHandle : MonoBehaviour {

	public GameObject modePanel;
	public GameObject locationPanel;

	public GameObject quitPanel;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update ()
	{		
		// Escape is the Android back key. Order: close mode panel, else step back from location to
		// mode, else close quit panel, else open it.
		if (Input.GetKeyUp (KeyCode.Escape)) 
		{
			// check which panel is visible at the moment
			if (modePanel.activeSelf) {
				// hide modePanel and locationPanel
				modePanel.SetActive (false);
				locationPanel.SetActive (false);
			} else if (locationPanel.activeSelf) {
				// show modePanel and hide locationPanel
				modePanel.SetActive (true);
				locationPanel.SetActive (false);
			} else if (quitPanel.activeSelf) {
				// Closes through PanelTweenAnimation instead of SetActive. quitPanel must carry
				// that component, or GetComponent returns null and the call throws.
				quitPanel.GetComponent<PanelTweenAnimation> ().DoGameObjectDisable ();
			} else {
				quitPanel.SetActive (true);
			}
		}
	}
	
}
