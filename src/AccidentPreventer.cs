/*
 * Pauses play after a delay and shows a continue window, where the player can pay diamonds or
 * watch a rewarded video to continue, or decline or let a countdown run out. Popup starts
 * DelayedPopup, which stores the callback, sets Time.timeScale to 0 and shows the window. While
 * the window is shown, Update refreshes the buttons and polls AdManager for a finished video.
 * Otherwise Update counts down in real time. PreventAccident and WatchNo restore the time scale
 * and report true or false through OnDoneFn and their UnityEvent.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Source.DataControl.Profile;
using UnityEngine.Events;

public class AccidentPreventer : MonoBehaviour {
	public GameObject window;
	public delegate void AccidentPreventerCallback(bool result);
	public AccidentPreventerCallback OnDoneFn;
	private bool clickyes;
	/// <summary>
	/// Full countdown length, used to reset continuetimer and to scale the timer bar.
	/// </summary>
	private float continuemaxtimer = GameData.continueTime; // seconds
	private float continuetimer;
	public Text continueTimertxt;
	public Slider timerbar;
	private int initialDiaCost = 1;
	public Text diacost;
	public Button paydiabtn;
	public Button watchvideobtn;
	public GameObject cashshop;
	public GameObject successpopup;
	public GameObject failpopup;

	private int diaCostNow; // diamond cost now (will increase after each continue)

	public UnityEvent onWatchNoOrExpiredDoFunction;
	public UnityEvent onPreventAccidentDoFunction;

	// Use this for initialization
	void Start () {
		continuetimer = continuemaxtimer;
		diaCostNow = initialDiaCost;
	}

	/// <summary>
	/// The delay uses WaitForSeconds, which counts scaled time, so it elapses before the pause
	/// below is applied.
	/// </summary>
	public System.Collections.IEnumerator DelayedPopup(AccidentPreventerCallback callback, float delay)
	{
		yield return new WaitForSeconds (delay);
		AnalyticsHelper.GA_CustomEvent("accidentcontinueprogression:panelshow");
		OnDoneFn = callback;
		// Gameplay freezes here, but the countdown in Update uses unscaledDeltaTime and keeps
		// running.
		Time.timeScale = 0;
		window.SetActive(true);
		// Update acts only while this is set; WatchNo clears it.
		interallyactive = true;
		continuetimer = continuemaxtimer;
	}

	public void Popup(AccidentPreventerCallback callback, float delay)
	{
		StartCoroutine (DelayedPopup(callback, delay));
	}

	private bool interallyactive = false;

	public void WatchYes()
	{
		Debug.Log ("Yes clicked!");

		// clickyes stops repeated taps from starting more videos until WatchNo or PreventAccident
		// resets it; the reward flag is cleared first so an earlier completed video isn't counted.
		if (!clickyes) 
		{
			AnalyticsHelper.GA_CustomEvent("accidentcontinueprogression:clickwatchvideo");
			AdManager.Instance.watchedRewardAD = false;

			clickyes = true;
			AdManager.Instance.DisplayRewardedVideo ();
		}
	}

	public void PayDiamonds()
	{
		Debug.Log ("Diamonds clicked!");

		// The balance is checked again here, although Update already disables the button when the
		// balance is too low.
		if (ProfileDataContainer.instance.getUserDiamonds () >= diaCostNow) 
		{
			AnalyticsHelper.GA_CustomEvent("accidentcontinueprogression:paydiamond", diaCostNow);
			ProfileDataContainer.instance.subtractDiamonds(diaCostNow);
			PreventAccident();
		}
	}

	public void PovertyTest()
	{
		// if the player does not have enough diamonds will open the shop
		if (ProfileDataContainer.instance.getUserDiamonds () < diaCostNow) 
		{
			cashshop.SetActive (true);
		}
	}

	public void WatchNo()
	{
		Debug.Log ("No clicked!");

		clickyes = false;

		Time.timeScale = 1;

		if (OnDoneFn != null) {
			OnDoneFn(false);
		}

		interallyactive = false;

		if (onWatchNoOrExpiredDoFunction != null)
		{
			onWatchNoOrExpiredDoFunction.Invoke ();
		}
	}

	void PreventAccident()
	{
		Debug.Log ("Accident was prevented!");
		AdManager.Instance.watchedRewardAD = false;
		clickyes = false;

		Time.timeScale = 1;
		// The cost doubles with each continue (1, 2, 4, 8) and is reset only in Start. Once it is
		// above 1, Update hides the video button, so the video is offered only for the first
		// continue.
		diaCostNow *= 2; // increase the cost after each successful continue
		if (OnDoneFn != null) {
			OnDoneFn(true);
		}

		if (onPreventAccidentDoFunction != null)
		{
			onPreventAccidentDoFunction.Invoke ();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (window.activeSelf && interallyactive) 
		{	
			diacost.text = I2.Loc.ScriptLocalization.Get("GAME/SPEND")+" "+diaCostNow.ToString();
			if (diaCostNow>1) {
				watchvideobtn.gameObject.SetActive(false);
			} else {
				watchvideobtn.gameObject.SetActive(true);
			}

			if (ProfileDataContainer.instance.getUserDiamonds () >= diaCostNow) {
				paydiabtn.interactable = true;
			}
			else {
				paydiabtn.interactable = false;
			}

			// AdManager's display listener sets watchedRewardAD when a rewarded video completes;
			// that flag is polled here every frame.
			if (clickyes && AdManager.Instance.watchedRewardAD)
			{
				AnalyticsHelper.GA_CustomEvent("accidentcontinueprogression:watchsuccessful");

				PreventAccident();
			} 
			else
			{
				// ignore time when the app was paused
				if(Time.unscaledDeltaTime < 0.2f)
				{
					// not counting timer while the shop or a result popup is shown
					if(!cashshop.activeSelf && !failpopup.activeSelf && !successpopup.activeSelf)
					{
						// Time.unscaled = realtime
						continuetimer -= Time.unscaledDeltaTime;
					}
				}
				else
				{
					// A long frame takes off exactly 0.2 s, so a 3 s resume gap costs 0.2 s, not
					// 3. This happens even while the shop or a popup is open.
					continuetimer -= 0.2f;
				}

				if(continuetimer > 0)
				{
					// "f0" rounds to whole seconds, so 4.6 shows as "5".
					continueTimertxt.text = continuetimer.ToString("f0");
				}
				else
				{
					Debug.Log ("Time expired!");
					AnalyticsHelper.GA_CustomEvent("accidentcontinueprogression:quit_timeout");
					// A timeout takes the same route as declining.
					WatchNo ();
				}
			}

			timerbar.maxValue = 1;
			// The bar shows the fraction of time left; for example, 2.5 s left of 5 s gives 0.5.
			timerbar.value = continuetimer/continuemaxtimer;
		}
	}
}
