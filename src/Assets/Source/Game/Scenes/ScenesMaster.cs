/*
 * Loads the race, garage, menu or a remembered scene by name through a LoadingManager, and quits
 * the application after requesting an interstitial ad. Each load first sets Time.timeScale back to
 * 1, so any earlier change to the clock, such as stopping it, does not carry into the next scene.
 * While enabled, it also loads the race when UiMaster raises onStartGame. Awake calls singleton()
 * to keep a single instance.
 */
using System.Collections;
using UnityEngine;
using Assets.Source.Utilities;
using Assets.Source.UI;
using Assets.Source.Containers;
using Assets.Source.UI.Master;

namespace Assets.Source.Game.Scenes
{
    public class ScenesMaster : MonoBehaviour,IMessaging,ISingleton
    {
        public static ScenesMaster instance;

        /// <summary>
        /// An empty string means no scene is stored; loadStoredScene then only logs a message.
        /// </summary>
        public string storedScene;
        private bool isquitting;
        public LoadingManager loadingManager;

        public ScenesMaster()
        {
            storedScene = string.Empty;
        }

        public void Awake()
        {
            singleton();
        }

        public void OnEnable()
        {
            subscribe();
        }

        public void OnDisable()
        {
            unsubscribe();
        }

        public void loadRaceScene()
        {
            Time.timeScale = 1.0f;
            loadingManager.DoLoad("race");
        }

        public void loadGarageScene()
        {
            Time.timeScale = 1.0f;
            loadingManager.DoLoad("garage");
        }

        public void loadMenuScene()
        {
            Time.timeScale = 1.0f;
            loadingManager.DoLoad("menu");
        }

        /// <summary>
        /// Only records the name; nothing is loaded until loadStoredScene is called.
        /// </summary>
        public void saveStoredScene(string scene)
        {
            storedScene = scene;
        }

        public void loadStoredScene()
        {
            if(storedScene == string.Empty)
            {
                Debug.Log("No scene stored");
            }
            else
            {
                Time.timeScale = 1.0f;
                loadingManager.DoLoad(storedScene);
            }
        }

        private void Update()
        {
           
        }

        public void quitGame()
        {
            // isquitting is never cleared, so repeated calls start the quit coroutine only once.
            if (!isquitting)
            {
                isquitting = true;
                // As before a load, a quit chosen while paused does not wait on a frozen clock.
                Time.timeScale = 1.0f;
                StartCoroutine(ReallyQuit());
            }
        }

        IEnumerator ReallyQuit()
        {
            AdManager.Instance.DisplayInterstitialAd();
            // Gives the ad 0.3 seconds before the application quits; quitGame has set the time
            // scale back to 1.
            yield return new WaitForSeconds(0.3f);
            Application.Quit();
        }

        #region SINGLETON

        public void singleton()
        {
            if (instance != null)
            {
                DestroyImmediate(gameObject);
                return;
            }
            instance = this;
        }

        #endregion

        #region SUBSCRIBING

        public void subscribe()
        {
            // Only the race load is bound to an event; the other loads must be called directly.
            UiMaster.onStartGame += loadRaceScene;
        }

        public void unsubscribe()
        {
            UiMaster.onStartGame -= loadRaceScene;
        }

        #endregion
    }
}
