/*
 * Shows a loading screen while it loads a scene asynchronously, with the progress bar and
 * percentage label following the load. The scene comes from SetSceneToLoad or DoLoad. Enabling the
 * object calls DoLoad, which refuses a second start and runs the LoadLevelWithProgress coroutine.
 * That coroutine freezes time and holds back scene activation until the bar reads 100. It then
 * restores time scale and audio, waits for the load to finish, and destroys the loading object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class LoadingManager : MonoBehaviour
{

    public Slider loadingProgressBar;
    public Text processLabel;
    public Text txtDebug;

    public bool debugMode = false;

    /// <summary>
    /// This is static so the longer first-run delay happens only once while the app runs, whichever
    /// loader instance runs first.
    /// </summary>
    static bool firstStartupDelay = true;
    bool alreadyLoading = false;

    /// <summary>
    /// This is static so a scene set through SetSceneToLoad before any loader exists is used when
    /// one enables.
    /// </summary>
    static string levelToLoad = string.Empty;

    bool startTrackingFrame = false;
    int frameCount;
    float timeCount;

    public static void SetSceneToLoad(string sceneToLoad)
    {
        levelToLoad = sceneToLoad;
    }

    void Awake()
    {

    }

    void OnEnable()
    {
        DoLoad();
    }

    public void DoLoad(string sceneToLoad)
    {
        // While a load is running the call is ignored, so the target scene cannot change mid-load.
        if (alreadyLoading)
            return;

        levelToLoad = sceneToLoad;
        DoLoad();
    }

    public void DoLoad()
    {
        if (!alreadyLoading)
        {
            alreadyLoading = true;
        }
        else
        {
            return;
        }

        this.gameObject.SetActive(true);
        StartCoroutine(LoadLevelWithProgress());
    }


    void Update()
    {
        if (startTrackingFrame)
        {
            timeCount = Time.unscaledDeltaTime;
        }
    }

    IEnumerator LoadLevelWithProgress()
    {
        //added this so that the loading screen can render smoothly first time
        if (firstStartupDelay)
        {
            yield return new WaitForSeconds(0.5f);
            firstStartupDelay = false;
        }

        yield return new WaitForSeconds(0.05f);

        // The waits after this point are WaitForEndOfFrame and the tween runs on unscaled time, so
        // they keep advancing while timeScale is zero.
        Time.timeScale = 0;

        if (levelToLoad != string.Empty)
        {
            AsyncOperation op = SceneManager.LoadSceneAsync(levelToLoad);
            // While activation is held back, Unity stops reporting progress at 0.9, which is why
            // the loop below ends there.
            op.allowSceneActivation = false;

            int actualProgress = 0;
            int displayProgress = 0;

            while (op.progress < 0.9f)
            {
                // For example, progress 0.42 gives 42, and the bar then climbs one percent per
                // frame up to that value.
                actualProgress = (int)(op.progress * 100);

                while (displayProgress < actualProgress)
                {
                    ++displayProgress;
                    loadingProgressBar.value = (float)displayProgress / 100;
                    processLabel.text = displayProgress.ToString("0") + "%";
                    yield return new WaitForEndOfFrame();
                }
                // Once the bar has caught up, the loop waits a frame for the load to move on.
                yield return new WaitForEndOfFrame();
            }

            //let it get some frames first before transitioning
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            //animate accordingly
            int fps = (int)(1.0f / Time.unscaledDeltaTime);

            bool useTween = false;

            if (fps < 30)
                useTween = true;

            if (useTween)
            {
                if (debugMode)
                    txtDebug.text = string.Format("FPS: {0} Using Tween", fps);

                // SetUpdate(true) runs the tween on unscaled time so it still plays at timeScale
                // zero, taking displayProgress to 100 over one second.
                var tween = DOTween.To(() => displayProgress, x => displayProgress = x, 100, 1f).SetEase(Ease.InOutSine).SetUpdate(true);

                while (tween.IsPlaying())
                {
                    loadingProgressBar.value = (float)displayProgress / 100;
                    processLabel.text = displayProgress.ToString("0") + "%";
                    yield return new WaitForEndOfFrame();
                }
            }
            else
            {
                if (debugMode)
                    txtDebug.text = string.Format("FPS: {0} Using Frame by frame", fps);

                // On the frame-by-frame path the bar keeps adding one percent per frame until it
                // reaches 100.
                actualProgress = 100;

                while (displayProgress < actualProgress)
                {
                    ++displayProgress;
                    loadingProgressBar.value = (float)displayProgress / 100;
                    processLabel.text = displayProgress.ToString("0") + "%";
                    yield return new WaitForEndOfFrame();
                }
            }
            
            // Activation is released only once the bar shows 100, and time and audio resume before
            // the new scene finishes switching in.
            op.allowSceneActivation = true;
            AudioListener.pause = false;
            Time.timeScale = 1;

            while (!op.isDone)
            {
                yield return null;
            }

            System.GC.Collect();
            Destroy(this.gameObject);
        }
        else
        {
            Debug.Log("There is no level to load!");
        }
    }
}
