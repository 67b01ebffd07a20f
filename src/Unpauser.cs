/*
 * Shows a resume countdown, then calls the race master's setPause and hides itself; OnEnable
 * restarts the countdown and shows the texts each time.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;
using Assets.Source.DataControl.Profile;
using Assets.Source.UI.Master;
using Assets.Source.Audio.Components;
using UnityEngine.UI;

public class Unpauser : MonoBehaviour {

	public UiRaceMaster rm;

	public float countdown = 3.3f;
	private float cdtimer;

	public GameObject txt, txt2;

	// Use this for initialization
	void Start () {
		cdtimer = countdown;
	}

	void OnEnable() {
		cdtimer = countdown;
		txt.SetActive(true);
		txt2.SetActive(true);
	}

	// Update is called once per frame
	void Update () {


		// Unscaled time keeps the countdown running even while Time.timeScale is zero.
		cdtimer -= Time.unscaledDeltaTime;
		

		if (cdtimer <= 0.0f) {
			cdtimer = countdown;
			rm.setPause();
			gameObject.SetActive(false);
		} else if (cdtimer <= 0.5f) {
			txt.SetActive(false);
			txt2.SetActive(false);
		} else {
			// Adding 0.7 makes 3.3 down to 2.3 show "3", then "2", then "1" until 0.5, when the
			// texts hide; the click sound and the tween restart fire only when the digit changes.
			string newtext = ((int)(cdtimer + 0.7f)).ToString();
			if (newtext != txt.GetComponent<Text>().text) {
				AudioObject.instance.playClickSound();
				txt.GetComponent<Text>().text = newtext;
				txt.GetComponent<DOTweenAnimation>().DORestart(false);
			}
		}
	}
}
