using UnityEngine;

public class BackToQuit : MonoBehaviour {

	public GameObject quitpanel;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			// Back key toggles the quit panel, opening it when hidden and closing it when shown.
			quitpanel.SetActive(!quitpanel.activeSelf);
		}
	}
}
