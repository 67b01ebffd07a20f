using UnityEngine;
using Heyzap;

/// <summary> The wrapper class for Heyzap Ads.
/// View https://www.heyzap.com/learn/unity-integration for installation and usage
/// </summary>
public class AdManager : MonoBehaviour {

    /// <summary>
    /// Show ad every start
    /// </summary>
    public bool displayAdOnStart = true;


    [HideInInspector]
    private bool tryingToShowIntersitital = false;

	[HideInInspector]
	public bool watchedRewardAD = false;


    /// <summary>
    /// This is the C# singleton
    /// </summary>
    private static AdManager instance_;

    /// <summary>
    /// Are ads enabled
    /// </summary>
    public static bool isAdsEnabled = true;

    /// <summary>
    /// Lazy lookup. This is null if no AdManager exists in the scene yet.
    /// </summary>
    public static AdManager Instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ = FindObjectOfType<AdManager>();
            }
            return instance_;
        }
    }


    // We have chose to create C# Singleton
    private void Awake()
    {
        // The count includes this object. A second copy, for example from a reloaded scene,
        // destroys itself so the persistent instance stays.
        if (FindObjectsOfType<AdManager>().Length >= 2)
        {
            Destroy(gameObject);
            return;
        }
        instance_ = this;            
        DontDestroyOnLoad(gameObject);


        // A stored "adsdisabled" of 1 turns ads off. isAdsEnabled is static and nothing here sets
        // it back to true.
        bool AdsDisabledBool = PlayerPrefs.GetInt("adsdisabled", 0) == 1 ? true : false;
        if(AdsDisabledBool == true)
        {
            isAdsEnabled = false;
        }

        Debug.Log("AD Manager Init");

        if (isAdsEnabled == true)
        {

            Debug.Log("AD Manager will be enabled");
            // SDK start, prefetch and listener happen only when ads are enabled. Update and both
            // Display methods check the same flag before calling Heyzap.
            HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS); //Initialize the SDK and pass in your publisher ID	

            HZInterstitialAd.Fetch(); // Prefetch an interstitial ad

            HZIncentivizedAd.Fetch(); // Prefetch a rewarded video

            // Only a complete view sets watchedRewardAD, and an incomplete one leaves it
            // unchanged. Callers clear it before showing a video.
            HZIncentivizedAd.AdDisplayListener listener = delegate (string adState, string adTag) {
                if (adState.Equals("incentivized_result_complete"))
                {
                    // The user has watched the entire video and should be given a reward.
                    Debug.Log("Rewarded AD watched");
					watchedRewardAD = true;
                }
                if (adState.Equals("incentivized_result_incomplete"))
                {
                    // The user did not watch the entire video and should not be given a reward.
                    Debug.Log("Rewarded AD not watched");

                }
            };
            HZIncentivizedAd.SetDisplayListener(listener);
        }
    }

    // Use this for initialization
    void Start ()
    {    	
        if (displayAdOnStart == true)
        {
            DisplayInterstitialAd();
        }

        // Banner ad
        if (isAdsEnabled == true)
        {
            Adunion4Unity.Instance.preloadBannerAd();
            Adunion4Unity.Instance.showBannerAd(7);
        }
    }

    void Update()
    {

        if (isAdsEnabled == true)
        {
            // Deferred request: Update polls every frame while the flag is set, shows one ad when
            // one is available, then clears the flag.
            if (tryingToShowIntersitital == true)
            {
                if (HZInterstitialAd.IsAvailable())
                {
                    Debug.Log("Intersitial Ad shown");
                    HZInterstitialAd.Show();

                    tryingToShowIntersitital = false;
                }
            }
        }

        
    }


    /// <summary>
    /// Display Rewarded Video
    /// </summary>
    public int DisplayRewardedVideo()
    {
        
        // Returns 1 when shown, 0 when no video is loaded, and -1 when ads are disabled.
        if (isAdsEnabled == true)
        {
            if (HZIncentivizedAd.IsAvailable())
            {
                Debug.Log("Rewarded AD available");                
                HZIncentivizedAd.Show();

                return 1;
            }
            else
            {
                Debug.Log("Rewarded AD not available");                

                return 0;
            }
        }
        else
        {
            Debug.Log("Rewarded Ad not shown because it is disabled.");
            return -1;
        }

    }


    // Display an ad if one is available.
    public int DisplayInterstitialAd()
    {

        if (isAdsEnabled == true)
        {
            //Check if the Ad is ready to be displayed.
            if (HZInterstitialAd.IsAvailable())
            {
                Debug.Log("Intersitial Ad is available");
                // The ad is shown in Update.
                tryingToShowIntersitital = true;

                return 1;
            }
            else
            {
                Debug.Log("Intersitial Ad not available");

                // Even when no ad is loaded, the request stays pending, so Update shows it once a
                // fetch finishes. It still returns 0.
                tryingToShowIntersitital = true;

                return 0;
            }
        }
        else
        {
            Debug.Log("Ad not shown because it is disabled.");
            return -1;
        }


    }

}
