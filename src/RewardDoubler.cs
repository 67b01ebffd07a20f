/*
 * Offers a timed choice to watch a rewarded video. Popup stores the callback, shows the window and
 * restarts the countdown. WatchYes asks AdManager for the video once, and Update polls its
 * watchedRewardAD flag to report true. If the countdown runs out first, Update calls WatchNo,
 * which reports false.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class RewardDoubler : MonoBehaviour {
	public GameObject window;

	public delegate void RewardDoublerCallback(bool result);
	public RewardDoublerCallback OnDoneFn;

	float timer;
	float maxtime = 5f;

	public Slider timerbar;

	bool clickyes = false;

	public UnityEvent onWatchNoOrExpiredDoFunction;
	public UnityEvent onWatchYesDoFunction;


	// Use this for initialization
	void Start () {
		timer = maxtime;
	}

	bool interallyactive;
	public void Popup(RewardDoublerCallback callback) {

		AnalyticsHelper.GA_CustomEvent("doublevideoprogression:menuplayoffered");

		OnDoneFn = callback;
		window.SetActive(true);
		timer = maxtime;
		interallyactive = true;
	}

	public void WatchYes() {
		// clickyes stops a second request; WatchNo or a successful video clears it.
		if(!clickyes) {
			AnalyticsHelper.GA_CustomEvent("doublevideoprogression:menuplayclicked");
			clickyes = true;
			AdManager.Instance.DisplayRewardedVideo();
		}
	}

	public void WatchNo() {
		clickyes = false;
		// Popup must have set OnDoneFn first, or this call throws.
		OnDoneFn(false);
		interallyactive = false;

		if (onWatchNoOrExpiredDoFunction != null) {
			onWatchNoOrExpiredDoFunction.Invoke ();
		}

	}
	
	// Update is called once per frame
	void Update () {
		if(window.activeSelf == true) {
			if(interallyactive == true) {
				
				if(clickyes == true && AdManager.Instance.watchedRewardAD == true) {
					AnalyticsHelper.GA_CustomEvent("doublevideoprogression:menuplaysuccess");
					AdManager.Instance.watchedRewardAD = false;
					clickyes = false;
					OnDoneFn(true);

					if (onWatchYesDoFunction != null) {
						onWatchYesDoFunction.Invoke ();
					}

				} else {
					// At most 0.2 s is taken off per frame, so a long stall costs the 5 s window
					// only 0.2 s; unscaled time keeps counting while Time.timeScale is 0.
					if(Time.unscaledDeltaTime < 0.2f)
						timer -= Time.unscaledDeltaTime;
					else 
						timer -= 0.2f;
					if(timer <= 0f) {
						Debug.Log("Time expired!");
						AnalyticsHelper.GA_CustomEvent("doublevideoprogression:quit_timeout");
						WatchNo();
					}
				}


				timerbar.maxValue = 1f;
				// The bar shows the fraction left, e.g. 2.5 s of 5 gives 0.5.
				timerbar.value = timer / maxtime;
			}
		}
	}
}
