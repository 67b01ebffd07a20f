/*
 * Runs one race session: score comes from four tracker objects, and elapsed time is counted. Each
 * frame it drives the health bar, invulnerability blinking, nitro state with its button feedback,
 * and the thruster, nitro-streak and smoke effects around the player car. It learns of the player
 * car via BasePlayerCar.onPlayerRef and of crashes via TrafficCar.onAccident, subscribing in
 * OnEnable and unsubscribing in OnDisable. A crash stops the trackers and starts a coroutine that
 * clears IsGameOn four seconds later. Public fields such as hitpoints, invultimer, nitroAvailable
 * and nitroOn are read every frame and steer these displays.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Assets.Source.Utilities;
using Assets.Source.Game.Components;
using Assets.Source.Vehicles.TrafficCars;
using Assets.Source.Vehicles.Base;
using DG.Tweening;

namespace Assets.Source.Game.Race
{
    /// <summary>
    /// Manager class for the race process.
    /// </summary>     
    public class RaceMaster : MonoBehaviour, IMessaging, ISingleton 
    {				
		/// <summary>
		/// Set in singleton during Awake; TotalScore reads bonusPoints through it.
		/// </summary>
		public static RaceMaster instance;

		public BasePlayerCar playerCarReference;
		private DistanceTracker _distanceTracker;
		/// <summary>
		/// Created by createTrackers in Start. The score properties dereference them directly; only
		/// DistanceTraveled guards against null, returning 0.
		/// </summary>
		public OvertakesTracker _overtakesTracker;
		private HighSpeedTracker _highSpeedTracker;
		private OppositeDirectionTracker _oppDirTracker;

        /// <summary>
        /// Both flags start true. gameOver clears _isGameOn after its wait, and receiveHitAccident
        /// clears _areTrackersOn, which halts updateTrackers.
        /// </summary>
        private bool _isGameOn = true;
		private bool _areTrackersOn = true;

        public bool IsGameOn
        {
            get
            {
                return _isGameOn;
            }
            private set
            {
                _isGameOn = value;
            }
        }

        public bool isDead = false;
        public AccidentPreventer accidentpreventer;
        public float invultimer;
        public GameObject invulParticlePrefab;
        public GameObject sparkParticlePrefab;
        public GameObject explodeParticlePrefab;
        public GameObject smokeParticlePrefab;
        public GameObject thrusterPrefab;
        public GameObject nitroPrefab;
        public GameObject brakeFlarePrefab;
        public GameObject signalFlarePrefab;
        /// <summary>
        /// Single instances made in Start and then only toggled on and off, never respawned.
        /// </summary>
        private GameObject thrusterParticleAttached;
        private GameObject smokeParticleAttached;
        private GameObject nitroStreakFx;
        /// <summary>
        /// Marks that the invulnerability effect has been spawned for the current invulnerable
        /// period, so it spawns once per period.
        /// </summary>
        bool invulToggle;

        /// <summary>
        /// Direct children of the player car, gathered in receivePlayerReference; Update hides and
        /// shows them to blink the car.
        /// </summary>
        List<GameObject> childrenofcar;
        public Vector3 deathpos = new Vector3(0, 0, 0);

        public float hitpoints;
        public float maxhitpoints;

        public bool nitroAvailable;

        /// <summary>
        /// nitroTimer counts down from GameData.nitroDuration while nitroOn; nitroCdTimer counts
        /// down only while nitro is neither available nor on.
        /// </summary>
        public float nitroTimer;
        public float nitroCdTimer;
        public bool nitroOn = false;

        /// <summary>
        /// Camera shake built in Awake and kept rewound at its start so it can be replayed.
        /// </summary>
        public Tweener camtween;

        public float highspeedscoremultiplier = 0f;
        public int bonusPoints = 0;

        /// <summary>
        /// Sum of the four tracker scores plus bonusPoints.
        /// </summary>
        public int TotalScore
        {
            get
            {
                return (
                    DistanceScore 
                    + OvertakesScore
                    + HighSpeedScore
                    + OppositeDirScore
                    + instance.bonusPoints
                    );
            }
        }

        

        public int HighSpeedScore
        {
            get
            {
                return _highSpeedTracker.getHighSpeedScore();
            }
        }




        /// <summary>
        /// hptween is the displayed health easing toward hitpoints; hpshowtimer keeps the bar
        /// visible for 1.5 seconds after the last change.
        /// </summary>
        float hptween = 0f;
        public Slider hpbar;
        float hpshowtimer = 0;

        public string DistTraveledStr
        {
            get
            {
                // Value divided by 1000, shown with fewer decimals as it grows: 2500 gives "2.50",
                // 12300 gives "12.3", 150000 gives "150".
                var ds = instance.DistanceTraveled / 1000f;
                if( ds < 10)
                {
                    return ds.ToString("f2");
                }
                if(ds < 100)
                {
                    return ds.ToString("f1");
                }
                return ds.ToString("f0");
            }
        }

        public int DistanceTraveled
        {
            get
            {
                if(_distanceTracker != null)
                {
                    return _distanceTracker.getDistanceTravelled();
                }
                return 0;
            }
        }

        public int DistanceScore
        {
            get
            {
                return _distanceTracker.getDistanceScore();
            }
        }




        public int CloseOvertakes
        {
            get
            {
                return _overtakesTracker.getOvertakesCount();
            }
        }

        public int OvertakesScore
        {
            get
            {
                return _overtakesTracker.getOvertakesScore();
            }
        }

        public bool IsOpposite
        {
            get
            {
                return _oppDirTracker.IsOpposite;
            }
        }

        public int OppositeDirScore
        {
            get
            {
                return _oppDirTracker.getOppDirScore();
            }
        }

        public float OppositeDirTime
        {
            get
            {
                return _oppDirTracker.getOppDirTime();
            }
        }

        public bool gameEndingSoon = false;
        public float elapsedTime = 0;

        public void OnEnable()
		{
			subscribe();
		}
		

		
        public void OnDisable()
		{
			unsubscribe();
		}

        public void OnDestroy()
		{
			// The shake tween is not auto-killed, so it goes with the race master.
			if (camtween != null)
				camtween.Kill();
		}



		public void Awake()
		{
			singleton();
            // Shake of 0.15 s, strength 0.3, 10 vibrations, randomness 90; auto-kill is off and it
            // is rewound right away so it stays parked and reusable.
            camtween = Camera.main.DOShakePosition(0.15f, 0.30f, 10, 90f).SetAutoKill(false);
            camtween.Rewind(true);
        }
		

        public void Start()
		{
			AnalyticsHelper.GA_CustomEvent("gameplay:gamestarted");
			// Trackers must exist before the first Update, since updateTrackers dereferences them.
			createTrackers();
			startGame();
            accidentpreventer = FindObjectOfType<AccidentPreventer>();

            invultimer = 0f;
            // Effect objects are made once here, inactive, and only toggled afterwards.
            smokeParticleAttached = Instantiate(smokeParticlePrefab);
            smokeParticleAttached.SetActive(false);
            thrusterParticleAttached = Instantiate(thrusterPrefab);
            thrusterParticleAttached.SetActive(false);
            nitroStreakFx = Instantiate(nitroPrefab);
            nitroStreakFx.SetActive(false);
            nitroOn = false;

            gameEndingSoon = false;

            highspeedscoremultiplier = 0;
            bonusPoints = 0;

            // Nitro starts with a full charge.
            nitroTimer = GameData.nitroDuration;
            InitHealthBar();

        }

        /// <summary>
        /// Snaps the displayed health to the current value and hides the bar, so a reset doesn't
        /// animate from an old value.
        /// </summary>
        private void InitHealthBar()
        {
            hpshowtimer = 0;
            hptween = hitpoints;
        }


        public void Update()
        {
            if (!gameEndingSoon && IsGameOn)
            {
                // The clock stops as soon as game over begins, not after the four-second wait.
                elapsedTime += Time.deltaTime;
            }

            hpshowtimer -= Time.deltaTime;
            if (hptween < hitpoints)
            {
                hpshowtimer = 1.5f;
                // The step grows with the gap: hptween 60, hitpoints 100, delta 0.02 gives 0.02 ×
                // (40 + 10) × 4 = 4, so 64; the clamp stops overshoot.
                hptween += Time.deltaTime * (Mathf.Abs(hptween - hitpoints) + 10f) * 4f; // if there's too large of a deviation, just speed it up
                if (hptween > hitpoints) hptween = hitpoints;
            }
            if (hptween > hitpoints)
            {
                hpshowtimer = 1.5f;
                hptween -= Time.deltaTime * (Mathf.Abs(hptween - hitpoints) + 10f) * 4f; // if there's too large of a deviation, just speed it up
                if (hptween < hitpoints) hptween = hitpoints;
            }

            // maxValue is 1 because value is the health fraction, e.g. 75 of 100 gives 0.75.
            hpbar.maxValue = 1;
            hpbar.value = hptween / maxhitpoints;
            // The bar shows only while recently changed and while the car still has health.
            if (hpshowtimer > 0 && hitpoints > 0)
            {
                hpbar.gameObject.SetActive(true);
            }
            else
            {
                hpbar.gameObject.SetActive(false);
            }
            
            if (invultimer > 0)
            {
                invultimer -= Time.deltaTime;
                // PingPong swings 0 to 0.1 and back; children show above 0.05, so the car flickers
                // with a 0.2 s period.
                float blinkPhase = Mathf.PingPong(invultimer, 0.1f);
                if (blinkPhase > 0.05f)
                {
                    foreach (var child in childrenofcar)
                    {
                        child.SetActive(true);
                    }
                }
                else
                {
                    foreach (var child in childrenofcar)
                    {
                        child.SetActive(false);
                    }

                }
                if (invulToggle == false)
                {
                    //spawn invul gest
                    invulToggle = true;
                    // One pooled effect is spawned from the "Effects" pool at the car's position.
                    Transform invulEffect = PathologicalGames.PoolManager.Pools["Effects"].Spawn(invulParticlePrefab);
                    invulEffect.position = playerCarReference.transform.position;

                }
            }
            else
            {
                //turnoff invul gest
                if (invulToggle == true)
                {
                    // When invulnerability ends, every child is shown again in case the last blink
                    // frame hid them.
                    foreach (var child in childrenofcar)
                    {
                        child.SetActive(true);
                    }
                    invulToggle = false;

                }
            }

            if (nitroAvailable)
            {
                InputMaster.instance.nitroButton.GetComponent<Button>().interactable = true;
            }
            else
            {
                InputMaster.instance.nitroButton.GetComponent<Button>().interactable = false;
            }

            // Cooldown runs only while nitro is neither available nor active; at zero the button
            // becomes available and the bar turns the ready colour.
            if (!nitroAvailable && !nitroOn)
            {
                nitroCdTimer -= Time.deltaTime;
                if (nitroCdTimer <= 0f)
                {
                    nitroAvailable = true;

                    //Feedback
                    NitroReference nr = InputMaster.instance.nitroButton.GetComponentInChildren<NitroReference>();
                    Image progressBarImage = nr.nitroProgressBarImage;
                    progressBarImage.color = nr.nitroReadyColor;
                    
                }
            }

            if (nitroOn)
            {
                //On
                //Feedback
                NitroReference nr = InputMaster.instance.nitroButton.GetComponentInChildren<NitroReference>();
                Image progressBarImage = nr.nitroProgressBarImage;
                Tween endingeffect = nr.endingEffect.tween;
                // Fill shows the remaining charge: duration 5 and timer 2 give 0.4.
                float nitroFraction = nitroTimer / GameData.nitroDuration;
                progressBarImage.fillAmount = nitroFraction;
                progressBarImage.color = nr.nitroOnColor;

                nitroTimer -= Time.deltaTime;

                //Nitro finished
                if (nitroTimer <= 0f)
                {
                    progressBarImage.color = nr.nitroCoolingDownColor;
                    nitroOn = false;
                    nitroTimer = GameData.nitroDuration;
                }
                else
                {
                    //sparcle on end
                    if (nitroFraction < 0.5f)
                    {
                        if (endingeffect.IsPlaying() == false) endingeffect.Play();
                        
                        
                    }
                    else
                    {
                        if (endingeffect.IsPlaying()) endingeffect.Rewind(true);
                    }
                }

            }
            else
            {
                //cd but not on
                Image progressBarImage = InputMaster.instance.nitroButton.GetComponentInChildren<NitroReference>().nitroProgressBarImage;
                // Fill rises from 0 to 1 over the cooldown: cooldown 10 and timer 4 give 1 − 0.4 =
                // 0.6.
                progressBarImage.fillAmount = 1 - (nitroCdTimer / GameData.nitroCooldown);

                NitroReference nr = InputMaster.instance.nitroButton.GetComponentInChildren<NitroReference>();
                Tween endingeffect = nr.endingEffect.tween;
                if (endingeffect != null)
                {
                    if (endingeffect.IsPlaying()) endingeffect.Rewind(true);
                }
            }



            if (nitroOn)
            {
                // The speed streak shows only above a real driving speed of 50.
                if (playerCarReference.RealDrivingSpeed > 50f)
                {
                    nitroStreakFx.SetActive(true);
                }
                else
                {
                    nitroStreakFx.SetActive(false);
                }

                float nitroFraction = instance.nitroTimer / GameData.nitroDuration;
                // In the last 20% of the charge the thruster flickers, on for 0.05 s and off for
                // 0.05 s, driven by Time.time.
                if (nitroFraction <= 0.2f)
                {
                    if (Mathf.PingPong(Time.time, 0.1f) >= 0.05f)
                    {
                        thrusterParticleAttached.SetActive(true);
                    }
                    else
                    {
                        thrusterParticleAttached.SetActive(false);
                    }
                }
                else
                {
                    // Otherwise the thruster is attached above and behind the car (offset 0, 0.7,
                    // −1.4) the first time it is found off.
                    if (thrusterParticleAttached.activeSelf == false)
                    {
                        thrusterParticleAttached.GetComponent<TransformConstraint>().target = playerCarReference.transform;
                        thrusterParticleAttached.GetComponent<TransformConstraint>().offset = new Vector3(0, 0.7f, -1.4f);

                        thrusterParticleAttached.SetActive(true);
                        //charged up
                    }
                }

            }
            else
            {
                nitroStreakFx.SetActive(false);
                if (thrusterParticleAttached.activeSelf == true)
                {
                    thrusterParticleAttached.SetActive(false);
                    // Along with deactivating, every ParticleSystem is stopped and every legacy
                    // emitter cleared, so old particles don't reappear when it next turns on.
                    var ps = thrusterParticleAttached.GetComponentsInChildren<ParticleSystem>();
                    foreach (var item in ps)
                    {
                        item.Stop();
                    }
                    var emitters = thrusterParticleAttached.GetComponentsInChildren<EllipsoidParticleEmitter>();
                    for (int i = 0; i < emitters.Length; i++)
                    {
                        emitters[i].ClearParticles();
                    }

                }
            }

            // Smoke shows below half health, e.g. under 50 when max is 100, and is attached above
            // and ahead of the car.
            if (hitpoints < (maxhitpoints/2))
            {
                if (smokeParticleAttached.activeSelf == false)
                {
                    smokeParticleAttached.GetComponent<TransformConstraint>().target = playerCarReference.transform;
                    smokeParticleAttached.GetComponent<TransformConstraint>().offset = new Vector3(0, 1f, 2f);
                    smokeParticleAttached.SetActive(true);
                }
            }
            else
            {
                if (smokeParticleAttached.activeSelf == true)
                {
                    smokeParticleAttached.SetActive(false);
                }
            }


            updateTrackers();
		}


		private void createTrackers()
		{
			_distanceTracker = new DistanceTracker();
			_overtakesTracker = new OvertakesTracker();
			_highSpeedTracker = new HighSpeedTracker();
			_oppDirTracker = new OppositeDirectionTracker();
		}


		private void updateTrackers()
		{
			// A crash clears the flag, so all four trackers freeze in the frame the accident
			// arrives.
			if(_areTrackersOn)
			{
				_distanceTracker.updateDistanceTracker();
				_highSpeedTracker.updateHighSpeedTracker();
				_oppDirTracker.updateOppositeDirTracker();
				_overtakesTracker.updateOvertakesTracker();
			}
		}


		private void startGame()
		{
			IsGameOn = true;
			_areTrackersOn = true;
		}


		private IEnumerator gameOver()
		{
            // The checks stop a second game over from running, also while the 4-second wait of the
            // first is pending.
            if (IsGameOn && !gameEndingSoon)
            {
                Debug.Log("<b><color=red>Game over!</color></b>");

                gameEndingSoon = true;

                //sort of ulting
                playerCarReference.initializeHitAccident(0f);

                //just for setting up pic
                yield return new WaitForSeconds(4);

                // Only now, four seconds after the crash, does IsGameOn turn false.
                IsGameOn = false;
            }
        }


		/// <summary>
		/// Runs on any TrafficCar accident: scoring stops at once and the game-over coroutine
		/// starts.
		/// </summary>
		private void receiveHitAccident()
		{

			_areTrackersOn = false;
			StartCoroutine(gameOver());
		}


		private void receivePlayerReference(object val) 
		{
            // The event payload is cast directly, so a value that isn't a BasePlayerCar throws
            // InvalidCastException.
            playerCarReference = (BasePlayerCar)val;

            childrenofcar = new List<GameObject>();
            for (int i = 0; i < playerCarReference.transform.childCount; i++)
            {
                childrenofcar.Add(playerCarReference.transform.GetChild(i).gameObject);
            }

            // Health starts full at the car's own maximum, and the bar is reset to match.
            maxhitpoints = playerCarReference.carData.maxhitpoints;
            hitpoints = maxhitpoints;
            InitHealthBar();

        }



		#region ISingleton implementation

		/// <summary>
		/// Keeps the first instance; a later copy destroys its GameObject at once and returns so
		/// the field keeps the original.
		/// </summary>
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


		#region IMessaging implementation

        /// <summary>
        /// Both events are static, so the handlers must be removed in OnDisable or the events would
        /// keep calling this object after it is gone.
        /// </summary>
        public void subscribe()
		{
			BasePlayerCar.onPlayerRef += receivePlayerReference;
			TrafficCar.onAccident += receiveHitAccident;
		}

        public void unsubscribe()
		{
			BasePlayerCar.onPlayerRef -= receivePlayerReference;
			TrafficCar.onAccident -= receiveHitAccident;
		}

		#endregion
    }
}
