/*
 * Announces the wheels panel through static events: onEnable on each enable, and onActive with
 * PANEL_TYPE.WHEELS at regular intervals while the panel updates.
 */
using UnityEngine;
using Assets.Source.UI.Base;

public class WheelPanelNew : MonoBehaviour {
	public static event onPanel onEnable;
	public static event onPanel onActive;

	// The active report repeats every 30 frames, as PaintPanel's does.
	private int repeatCounter;
	private int repeatCounterMax = 30;

	public void OnEnable() {
		reportPanelEnable();
	}

	// Use this for initialization
	void Start () {
		repeatCounter = repeatCounterMax;
	}
	
	// Update is called once per frame
	void Update () {
		// Counting down from 30 fires onActive on the 30th frame after Start, and then every 30
		// frames.
		repeatCounter--;

		if (repeatCounter <= 0) {
			repeatCounter = repeatCounterMax;
			reportActive(BasePanel.PANEL_TYPE.WHEELS);
		}
	}

	private void reportActive(object val) {
		if (onActive != null) {
			onActive(val);
		}
	}

	private void reportPanelEnable(){
		if(onEnable != null) {
			onEnable(null);
		}
		else {
			Debug.LogWarning("No listeners found for event 'onEnable'");
		}
	}

}
