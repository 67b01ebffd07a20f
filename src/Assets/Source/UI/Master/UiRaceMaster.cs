/*
 * Drives the in-race HUD and the end-of-race screens. Each frame it handles Escape for the quit
 * confirmation, settings and pause panels. It refreshes speed, distance, score, the opposite-lane
 * marker and elapsed time from RaceMaster.instance and playerCar. When the race ends it shows the
 * game over screen, either directly or through the RewardDoubler popup. The car reference arrives
 * through the BasePlayerCar.onPlayerRef subscription made in OnEnable and removed in OnDisable.
 */
using Assets.Source.Game.Race;
using Assets.Source.Utilities;
using Assets.Source.Vehicles.Base;
using DG.Tweening;
using I2.Loc;
using System;
using Assets.Source.DataControl.Profile;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Source.UI.Master {
    public class UiRaceMaster : MonoBehaviour, IMessaging {

        /// <summary>
        /// Frame countdown that delays dashboard refreshes. It is never reset, so refreshes run on
        /// every frame once it reaches zero.
        /// </summary>
        private int _counter = 10;

        [Header("Dashboard UI components")]
        public Text totalScoreText;
        public Text speedText;
        public Text distanceText;
        public Text timeLapseText;
        public GameObject oppositeLaneMarker;
        public GameObject unpauser;

        [Header("Pause menu elements")]
        public GameObject pauseMenuPanel;
        public GameObject pauseMenuButton;

        [Header("Game over UI components")]
        public GameObject gameOverPanel;
        public GameObject starterpack;
        /// <summary>
        /// Set once the game over screen has been requested; the panel itself waits until the
        /// starter pack panel is closed.
        /// </summary>
        private bool gameoverpanelpending;

        [Header("Other race UI panels")]
        public GameObject controlsPanel;
        public GameObject dashboardPanel;
        public GameObject quitConfirm;
        public GameObject settingsPanel;
        public GameObject languagePanel;

        [Header("Other references")]
        public BasePlayerCar playerCar;

        private bool _isGameOverScreenSpawned = false;
        private bool _isPaused = false;
        private RewardDoubler rd;
        private bool rdshown;
        private DOTweenAnimation tweenTotalScore;
        private Tweener tweenOpen;
        private Tweener tweenClose;
        private bool wasOpposite;

        private void Awake()
        {
            tweenTotalScore = totalScoreText.GetComponent<DOTweenAnimation>();
            RectTransform mt = oppositeLaneMarker.GetComponent<RectTransform>();
            // From() makes this tween slide the marker in from x = -200 to its laid-out position.
            // AutoKill is off so the same tween can be restarted on every lane change.
            tweenOpen = mt.DOAnchorPosX(-200, 0.5f)
                                   .SetEase(Ease.OutBack).SetAutoKill(false).From();
                                   
            tweenOpen.Complete();
            // Completing tweenOpen first puts the marker back at its laid-out position, so
            // tweenClose slides from there to -200. Completing tweenClose leaves the marker hidden
            // at -200 at start-up.
            tweenClose = mt.DOAnchorPosX(-200, 0.5f).SetEase(Ease.InBack).SetAutoKill(false);
            tweenClose.Complete();

            gameoverpanelpending = false;
        }

        #region Messaging

        public void OnEnable()
        {
            // Looked up on every enable; updateGameOverScreen calls Popup on it when the
            // permadouble preference is not set.
            rd = FindObjectOfType<RewardDoubler>();
            subscribe();
        }

        public void OnDisable()
        {
            unsubscribe();
        }

        #endregion

        #region UpdateMethods

        public void Update()
        {
            // player inputs checking
            if (RaceMaster.instance.IsGameOn && Input.GetKeyUp(KeyCode.Escape))
            {
                // chained "if" checks for Esc Key inputs
                if (quitConfirm.activeSelf)
                {
                    // if player taps Esc while quit confirmation UI appears 
                    // - disable the confirmation UI and resume the game
                    quitConfirm.SetActive(false);
                } 
                else if (_isPaused) 
                {
                    // if player taps Esc while game is paused
                    if (settingsPanel.activeSelf || languagePanel.activeSelf)
                    {
                        // - if settings/language panels are enabled - just disable them
                        settingsPanel.SetActive(false);
                        languagePanel.SetActive(false);
                    }
                    else
                    {
                        // - else just unpause
                        pauseMenuPanel.SetActive(false);
                        // This branch only hides the pause menu and turns on the unpauser object;
                        // it does not change _isPaused, Time.timeScale or AudioListener.pause.
                        unpauser.SetActive(true);
                    }
                }
                else
                {
                    // if the game is not paused - just pause
                    setPause();
                }
            }

            // dashboard UI updates start after the first 10 frames
            _counter--;
            // With _counter starting at 10, the first refresh happens on the tenth Update.
            if (_counter <= 0)
                updateDashboardUi();
            updateGameOverScreen();
        }

        private void updateDashboardUi()
        {
            if (playerCar == null) return;

            // Each text is compared before it is assigned, so a Text component is only written
            // when its value changes.
            if (speedText.text != playerCar.carDashboard.actualRealSpeed.ToString())
                speedText.text = playerCar.carDashboard.actualRealSpeed.ToString();

            string dstr = RaceMaster.instance.DistTraveledStr + " KM";
            if (distanceText.text != dstr)
                distanceText.text = dstr;

            if (totalScoreText.text != RaceMaster.instance.TotalScore.ToString())
            {
                totalScoreText.text = RaceMaster.instance.TotalScore.ToString();
                // The score pulse restarts only when it is not already playing, so several score
                // changes close together do not cut it off midway.
                if (!tweenTotalScore.tween.IsPlaying())
                    tweenTotalScore.tween.Restart();
            }

            
            // Edge detection against wasOpposite, so each tween restarts once per lane change
            // rather than on every frame.
            if (RaceMaster.instance.IsOpposite && !wasOpposite)
            {
                tweenOpen.Restart();
            }
            else if (!RaceMaster.instance.IsOpposite && wasOpposite)
            {
                tweenClose.Restart();
            }
            wasOpposite = RaceMaster.instance.IsOpposite;

            // Fractional seconds are dropped. For example, 3725.8 gives 3725 s, shown as 01:02:05.
            TimeSpan elapsed = new TimeSpan(0, 0, 0, (int)RaceMaster.instance.elapsedTime, 0);

            string elapsedText = string.Format("{0:00}:{1:00}:{2:00}", elapsed.Hours, elapsed.Minutes, elapsed.Seconds);
            if (timeLapseText != null && timeLapseText.text != elapsedText)
                timeLapseText.text = elapsedText;
        }

        private void updateGameOverScreen()
        {
            // Overwritten every frame with IsGameOn, so a false value here means the race is not
            // running.
            _isGameOverScreenSpawned = RaceMaster.instance.IsGameOn;

            // rdshown makes the reward step run only once for the life of this component.
            if(!_isGameOverScreenSpawned && !rdshown)
            {
                rdshown = true;

                // With permadouble set to 1 the popup is skipped and the screen opens with the
                // doubled reward. Otherwise RewardDoubler.Popup gets showGameOverScreen as its
                // callback and passes the player's choice back as the bool.
                if (PlayerPrefs.GetInt("permadouble", 0) == 1)
                {
                    showGameOverScreen(true);
                }else
                rd.Popup(showGameOverScreen);
            }

            // The panel waits while the starter pack offer is open and appears on the first frame
            // after it closes. The analytics event and the dashboard hiding happen only if the
            // panel was not already active.
            if(gameoverpanelpending && !starterpack.activeSelf)
            {
                gameoverpanelpending = false;

                if (!gameOverPanel.activeSelf)
                {
                    AnalyticsHelper.GA_CustomEvent("gameplay:gameovershow");
                    gameOverPanel.SetActive(true);
                    dashboardPanel.SetActive(false);
                }
            }
        }

        private void showGameOverScreen(bool doubledreward)
        {
            // The starter pack is offered unless the dontofferstarter preference is 1.
            if (PlayerPrefs.GetInt("dontofferstarter", 0) != 1)
            {
                AnalyticsHelper.GA_CustomEvent("starterpackprogression:packoffered");
                starterpack.SetActive(true);
            }

            // The double-reward choice is handed over through the static GameOverPanel field
            // rather than through a reference to a panel instance.
            GameOverPanel.shouldDoubleReward = doubledreward;
            _isGameOverScreenSpawned = true;
            gameoverpanelpending = true;
        }

        #endregion

        #region UICalls

        public void setPause()
        {
            // A toggle: a timeScale of 0 freezes time-scaled gameplay, and the audio pause follows
            // the same flag.
            _isPaused = !_isPaused;

            Time.timeScale = _isPaused ? 0 : 1;
            pauseMenuPanel.SetActive(_isPaused);
            pauseMenuButton.SetActive(!_isPaused);
            AudioListener.pause = _isPaused;

            
        }

        #endregion

        private void receivePlayerRef(object player)
        {
            // A direct cast, so a payload that is not a BasePlayerCar throws InvalidCastException,
            // while null clears the reference.
            this.playerCar = (BasePlayerCar)player;
        }

        public void subscribe()
        {
            BasePlayerCar.onPlayerRef += receivePlayerRef;
        }

        public void unsubscribe()
        {
            BasePlayerCar.onPlayerRef -= receivePlayerRef;
        }

    }

}
