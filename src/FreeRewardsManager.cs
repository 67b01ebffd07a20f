/*
 * Runs a free-rewards panel that gives cash and diamonds from four sources: a free click limited
 * by a cooldown, a rewarded video, and one-time Facebook and Twitter claims. Start fills the
 * reward labels from GameData and restores the claim state and the last click time from
 * PlayerPrefs. Each claim adds its rewards to ProfileDataContainer and shows a popup and a dialog,
 * and the dialog step saves the profile. Update polls AdManager for a finished video and
 * recomputes the free-click countdown every frame, switching the button between the timer and the
 * claim text.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Source.Audio.Components;
using Assets.Source.DataControl.Profile;
using System;

public class FreeRewardsManager : MonoBehaviour
{
	public GameObject claimdialog;

	public GameObject freeclickBtn;
	public GameObject rewardvideoBtn;
	public GameObject facebookBtn;
	public GameObject twitterBtn;

	public GameObject fbtick;
	public GameObject twittick;

	public Text freeclickCash;
	public Text freeclickDiamonds;
	public Text rewardvideoCash;
	public Text rewardvideoDiamonds;
	public Text facebookCash;
	public Text facebookDiamonds;
	public Text twitterCash;
	public Text twitterDiamonds;

	public CashDiamondPopup cashDiamondPopup;

	private bool fbclaimed = false;
	private bool twitterclaimed = false;

	public Text freeclicktimer;
	public Text freeclickclaimtext;

	private bool tryingToClaimVideo = false;
	
	void Start ()
	{
		freeclickCash.text = GameData.freeClickCash.ToString();
		freeclickDiamonds.text = GameData.freeClickDiamonds.ToString();
		rewardvideoCash.text = GameData.videoCash.ToString();
		rewardvideoDiamonds.text = GameData.videoDiamonds.ToString();
		facebookCash.text = GameData.facebookCash.ToString();
		facebookDiamonds.text = GameData.facebookDiamonds.ToString();
		twitterCash.text = GameData.twitterCash.ToString();
		twitterDiamonds.text = GameData.twitterDiamonds.ToString();

		// Social claims persist as 1 in PlayerPrefs; a missing key defaults to 0, so on first
		// launch both buttons are shown.
		fbclaimed = (PlayerPrefs.GetInt("fbclaimed",0) == 1) ? true : false;
		twitterclaimed = (PlayerPrefs.GetInt("twitterclaimed",0) == 1) ? true : false;

		if (fbclaimed) {
			facebookBtn.SetActive(false);
			fbtick.SetActive(true);
		}

		if (twitterclaimed) {
			twitterBtn.SetActive(false);
			twittick.SetActive(true);
		}

		timelimit = TimeSpan.FromSeconds(GameData.freeClickTimer);
		// The stored string is a DateTime.ToBinary value; with no key, "0" gives FromBinary(0),
		// which is DateTime.MinValue, so the cooldown has long expired and the button starts
		// enabled.
		lastclick = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("lastclicktime","0")));
	}
	
	void ShowClaimDialog(){
		claimdialog.SetActive(true);
		AudioObject.instance.playPurchaseSound();

		// Every claim path reaches this method, so the profile is saved after each grant.
		ProfileDataContainer.instance.saveContainer();
	}

	public void ClaimFreeClick(){
		lastclick = DateTime.Now;
		// Stored as ToBinary text so that Start can rebuild it with FromBinary after a restart.
		PlayerPrefs.SetString("lastclicktime", DateTime.Now.ToBinary().ToString());

		ProfileDataContainer.instance.addUserCash(GameData.freeClickCash);
		ProfileDataContainer.instance.addUserDiamonds(GameData.freeClickDiamonds);
		cashDiamondPopup.ClaimDisplay(GameData.freeClickCash,GameData.freeClickDiamonds);
		ShowClaimDialog();

		AnalyticsHelper.GA_CustomEvent("freerewardtrack:claimfreeclick");
	}
	
	public void ClaimVideo() {
		tryingToClaimVideo = true;
		// Cleared before the ad is shown, so a flag left over from an earlier video cannot grant
		// this reward.
		AdManager.Instance.watchedRewardAD = false;
		AdManager.Instance.DisplayRewardedVideo();
		AnalyticsHelper.GA_CustomEvent("freerewardtrack:claimvideo");
	}
	
	public void ClaimFacebook(){
		ProfileDataContainer.instance.addUserCash(GameData.facebookCash);
		ProfileDataContainer.instance.addUserDiamonds(GameData.facebookDiamonds);
		PlayerPrefs.SetInt("fbclaimed",1);
		fbtick.SetActive(true);
		fbclaimed = true;
		facebookBtn.SetActive(false);
		Application.OpenURL("http://facebook.example/ExampleStudio/");
		cashDiamondPopup.ClaimDisplay(GameData.facebookCash,GameData.facebookDiamonds);
		ShowClaimDialog();

		AnalyticsHelper.GA_CustomEvent("freerewardtrack:claimfb");
	}
	
	public void ClaimTwitter(){
		ProfileDataContainer.instance.addUserCash(GameData.twitterCash);
		ProfileDataContainer.instance.addUserDiamonds(GameData.twitterDiamonds);
		PlayerPrefs.SetInt("twitterclaimed",1);
		twitterclaimed = true;
		twittick.SetActive(true);
		twitterBtn.SetActive(false);
		Application.OpenURL("http://twitter.example/examplestudio");
		cashDiamondPopup.ClaimDisplay(GameData.twitterCash,GameData.twitterDiamonds);
		ShowClaimDialog();

		AnalyticsHelper.GA_CustomEvent("freerewardtrack:claimtwitter");
	}

	/// <summary>
	/// Static, so every instance shares the same last click time.
	/// </summary>
	public static DateTime lastclick;
	private TimeSpan timelimit;

	void Update ()
	{
		// Rewards are granted only after ClaimVideo has set tryingToClaimVideo and the ad has
		// reported completion; both flags are then cleared, so one video pays out once.
		if (tryingToClaimVideo && AdManager.Instance.watchedRewardAD) {
			tryingToClaimVideo = false;
			AdManager.Instance.watchedRewardAD = false;
			ProfileDataContainer.instance.addUserCash(GameData.videoCash);
			ProfileDataContainer.instance.addUserDiamonds(GameData.videoDiamonds);
			cashDiamondPopup.ClaimDisplay(GameData.videoCash,GameData.videoDiamonds);
			ShowClaimDialog();
			AnalyticsHelper.GA_CustomEvent("freerewardtrack:claimvideosuccess");
		}

		DateTime now = DateTime.Now;
		TimeSpan timeDiff = now.Subtract(lastclick);
		// Remaining cooldown: with freeClickTimer 3600 and a click 20 minutes ago, this gives 40
		// minutes, shown as 00:40:00 with the button disabled; once it reaches zero or below, the
		// claim text replaces the timer.
		TimeSpan cdtime = timelimit - timeDiff;

		freeclicktimer.text = String.Format("{0:00}:{1:00}:{2:00}",cdtime.Hours,cdtime.Minutes,cdtime.Seconds);

		if(cdtime.TotalSeconds > 0.0){
			freeclickBtn.GetComponent<Button>().interactable = false;
			freeclickclaimtext.gameObject.SetActive(false);
			freeclicktimer.gameObject.SetActive(true);
		} else {
			freeclickBtn.GetComponent<Button>().interactable = true;
			freeclickclaimtext.gameObject.SetActive(true);
			freeclicktimer.gameObject.SetActive(false);
		}
	}
}
