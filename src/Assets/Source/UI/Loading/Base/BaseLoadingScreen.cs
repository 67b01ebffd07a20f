/*
 * Base for loading screens: loadScene maps loadingTarget to a scene name and starts a coroutine
 * that loads it in the background. Activation is held back for delay seconds, so the screen stays
 * up at least that long.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Assets.Source.Utilities;
using UnityEngine.SceneManagement;

namespace Assets.Source.UI.Loading.Base
{
    public class BaseLoadingScreen : CustomMono
    {
        public enum LOADING_TARGET
        {
            MENU_SCENE,
            GARAGE_SCENE,
            RACE_SCENE
        }

        public  LOADING_TARGET loadingTarget;
        protected AsyncOperation asyncOperation;

        public float delay = 1.0f;

        protected virtual void initializeLoadingScreen()
        {
            this.initializeCustomMono();
        }

        protected void loadScene()
        {
            // A value outside the three targets matches no case and loads nothing.
            switch( loadingTarget)
            {
                case LOADING_TARGET.MENU_SCENE:
                    StartCoroutine(loadScene("menu"));
                break;

                case LOADING_TARGET.GARAGE_SCENE:
                    StartCoroutine(loadScene("garage"));
                break;

                case LOADING_TARGET.RACE_SCENE:
                    StartCoroutine(loadScene("race"));
                break;
            }
        }

        IEnumerator loadScene(string name)
        {
            this.asyncOperation = SceneManager.LoadSceneAsync(name);
            // While activation is off, Unity holds the load at about 90 percent progress; if
            // loading takes longer than delay, the switch happens when it finishes.
            this.asyncOperation.allowSceneActivation = false;

            yield return new WaitForSeconds(this.delay);

            this.asyncOperation.allowSceneActivation = true;

            yield return asyncOperation;
        }
    }
}
