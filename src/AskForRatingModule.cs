/*
 * Counts seconds of play across sessions in PlayerPrefs and sets ratingIsAvailable once
 * MINIMUM_PLAYTIME_SEC is reached. OpenRatingPanelIfPossible then shows the rating panel unless
 * the player has chosen never to see it again. Awake loads the saved count and the never-show
 * flag. It then either starts the one-second counting coroutine or marks the rating available at
 * once. Instance finds the component in the scene on first use.
 */
using UnityEngine;
using System.Collections;

public class AskForRatingModule : MonoBehaviour {
    public int MINIMUM_PLAYTIME_SEC;
    public string ratingURL;


    [Header("Debug read-only, don't touch")]
    public int secondElapsed;

    public bool ratingIsAvailable;

    public GameObject panel;

    /// <summary>
    /// This is the C# singleton
    /// </summary>
    private static AskForRatingModule instance_;

    public bool dontDestroyOnLoad = true;

    public static bool neverShowAgain = false;


    public static AskForRatingModule Instance
    {
        get
        {
            if (instance_ == null)
            {
                // This returns null when no AskForRatingModule exists in the scene.
                instance_ = FindObjectOfType<AskForRatingModule>();
            }
            return instance_;
        }
    }

    public static void OpenUrl()
    {
        Application.OpenURL(Instance.ratingURL);
    }

    public static void OpenRatingPanelIfPossible()
    {
        // The method returns silently when there is no module, too little play time, or an
        // opt-out.
        if (Instance == null)
            return;

        if (Instance.ratingIsAvailable == false)
            return;

        if (neverShowAgain == true)
            return;

        // A null panel (unset, or destroyed with an earlier scene) is taken from an
        // AskForRatingReferences in the current scene.
        if (Instance.panel == null)
        {
            AskForRatingReferences references = FindObjectOfType<AskForRatingReferences>();
            if (references != null)
            {
                Instance.panel = references.panel;
            }
        }

        if (Instance.panel != null)
            Instance.panel.SetActive(true);
    }

    public static void NeverShowAgain()
    {
        // Awake tests only whether this key exists, not its value.
        PlayerPrefs.SetInt("AskForRatingNeverShowAgain", 1);
        neverShowAgain = true;
    }

    IEnumerator TrackPlayTime()
    {
        // WaitForSeconds counts scaled time, so seconds spent with Time.timeScale at 0 are not
        // counted.
        while (enabled)
        {
            yield return new WaitForSeconds(1f);
            secondElapsed = secondElapsed + 1;
            // Kept as it is counted: a suspended app may be killed without OnDestroy.
            PlayerPrefs.SetInt("AskForRatingSecondsElapsed", secondElapsed);
            if (secondElapsed >= MINIMUM_PLAYTIME_SEC)
            {
                ratingIsAvailable = true;
                yield break;
            }
        }
    }

    void OnDestroy()
    {
        // Elapsed seconds are written to PlayerPrefs each counted second and here.
        PlayerPrefs.SetInt("AskForRatingSecondsElapsed", secondElapsed);
    }

    void Awake()
    {
        if (dontDestroyOnLoad)
            DontDestroyOnLoad(gameObject);
        
        secondElapsed = PlayerPrefs.GetInt("AskForRatingSecondsElapsed", 0);

        neverShowAgain = PlayerPrefs.HasKey("AskForRatingNeverShowAgain");

        if (neverShowAgain == false)
        {
            // For example, with a threshold of 300 and 280 saved seconds, 20 more seconds are
            // counted before the rating becomes available.
            if (secondElapsed < MINIMUM_PLAYTIME_SEC)
            {
                StartCoroutine(TrackPlayTime());
            }
            else
            {
                ratingIsAvailable = true;
            }
        }
    }
}
