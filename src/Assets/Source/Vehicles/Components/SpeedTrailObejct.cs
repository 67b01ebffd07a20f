using System.Collections.Generic;
using UnityEngine;

using Assets.Source.Utilities;
using Assets.Source.Vehicles.Base;


namespace Assets.Source.Vehicles.Components
{
    /// <summary> This component is responsible for providing the trailing information for the car.
    /// </summary>
    public class SpeedTrailObejct : CustomMono,
                                                    IMessaging
    {
        #region Public Properties

        /// <summary> The starting width of the trail renderer.
        /// </summary>
        public float startWidth = 0.075f;

        /// <summary> The ending width of the trail renderer.
        /// </summary>
        public float endWidth = 0.001f;

        /// <summary> The number of bend points placed within each trail renderer.
        /// </summary>
        public int bendPointsNumber = 3;

        /// <summary> The starting color of the trail renderer.
        /// </summary>
        public Color startColor;

        /// <summary> The ending color of the trail renderer. This should almost 
        /// always be different from the start color in order to make for
        /// better effects.
        /// </summary>
        public Color endColor;

        /// <summary> This is the sway effect value. This should have a 
        /// positive value no greater than 1.
        /// </summary>
        public float trailSway = 0.34f;

        /// <summary> This is the speed that is needed for the speed trail to 
        /// activate. When the player's car reaches this speed, the trail will be 
        /// available for rendering.
        /// </summary>
        public float neededSpeedForEffect = 60f;

        /// <summary> This is how long it will take to reach the extension length once 
        /// the effect activates.
        /// </summary>
        public float smoothExtensionDelay = 10f;

        /// <summary> This member is the length to which the speed effect will 
        /// extend once the neededSpeedForEffect is met. This also plays a role in 
        /// determining how far back the effect will move once the player's car drops
        /// speed and lingers beneath the neededSpeedForEffect value.
        /// </summary>
        public float extensionLength;

        /// <summary> This is the smooth trail length, it is used for trail extension
        /// and dissipation.
        /// </summary>
        private float _smoothTrailLength;

        /// <summary> This is a trail length velocity used to calculate the smooth
        /// length when extending or dissipating the trail.
        /// </summary>
        private float _trailLengthVel;

        /// <summary>
        /// Only z is ever written, so every bend point lies on the trail's local z axis, with x and
        /// y left at 0.
        /// </summary>
        private Vector3 _updatedPointPosition = Vector3.zero;

        /// <summary> This member is a list that includes the line renderers from
        /// the editor.
        /// </summary>
        public List<LineRenderer> trails = new List<LineRenderer>(); 

        /// <summary> This member is referenced from the subscribed player's car 
        /// event.
        /// </summary>
        private BasePlayerCar playerCarReference;

        #endregion
        #region Unity Event Functions

        public void OnEnable()
        {
            // OnEnable runs before any Start, so subscribing here catches the reference the car
            // sends from its Start.
            subscribe();
        }

        public void OnDisable()
        {
            unsubscribe();
        }

        public void Awake()
        {
            initializeCustomMono();
        }

        public void Start()
        {
            intializeComponents();
        }

        public void Update()
        {
            updateSpeedTrailObject();
        }

        #endregion
        #region Private Methods

        /// <summary> This method intializes the necessary components.
        /// </summary>
        private void intializeComponents()
        {
            // An empty list only logs; the loops below then do nothing and no trail is drawn.
            if(trails.Count == 0)
            {
                Debug.LogError("Trails objects list is empty | null");
            }

            trails.ForEach(t => 
                            {
                                t.SetVertexCount(bendPointsNumber);
                                t.SetWidth(startWidth, 
                                                endWidth);
                                t.SetColors(startColor, endColor);
                                // Points are local to each renderer, so the trail moves with the
                                // car and extends along its local negative z.
                                t.useWorldSpace = false;

                                for(int i = 0; i < bendPointsNumber; ++i)
                                {
                                    // Point 0 is set only here and stays at the local origin;
                                    // Update moves only points 1 and up.
                                    t.SetPosition(i, Vector3.zero);
                                }
                            });
        }

        /// <summary> This method updates the speed trail object. It adjusts its
        /// points in relation to the speed it is on and the setup values.
        /// </summary>
        private void updateSpeedTrailObject()
        {
            // Needs playerCarReference from onPlayerRef before the first Update.
            // _smoothTrailLength and _trailLengthVel are shared, so SmoothDamp steps once per
            // moved point of every trail, (bendPointsNumber - 1) times trails.Count per frame.
            trails.ForEach(t =>
               {
                   for (int i = 0; i < bendPointsNumber; ++i)
                   {
                       if (playerCarReference.RealDrivingSpeed > neededSpeedForEffect)
                       {
                           if(i > 0)
                           {
                               // The smooth time is smoothExtensionDelay times deltaTime, so it
                               // shrinks at higher frame rates; at 10 and 0.02 s it is 0.2 s.
                               _smoothTrailLength = Mathf.SmoothDamp(_smoothTrailLength,
                                                                 extensionLength,
                                                                 ref _trailLengthVel,
                                                                 smoothExtensionDelay * Time.deltaTime);
                               // Spacing grows with point index and raw speed. Example: length 2,
                               // speed 20, deltaTime 0.02 gives z = -0.8 for point 1 and -1.6 for
                               // point 2.
                               _updatedPointPosition.z = _smoothTrailLength * i * -1f * playerCarReference.RawDrivingSpeed * Time.deltaTime;
                               t.SetPosition(i, _updatedPointPosition);
                           }
                       }
                       else if(i > 0)
                       {
                           // Below the threshold the length eases back toward 0, collapsing the
                           // points onto point 0.
                           _smoothTrailLength = Mathf.SmoothDamp(_smoothTrailLength,
                                                                0f,
                                                                ref _trailLengthVel,
                                                                smoothExtensionDelay * Time.deltaTime);

                           _updatedPointPosition.z = _smoothTrailLength * i * -1f * playerCarReference.RawDrivingSpeed * Time.deltaTime;
                           t.SetPosition(i, _updatedPointPosition);
                       }
                   }
               });
        }

        #endregion
        #region IMessaging

        private void receivePlayerCarReference(object val)
        {
            // Direct cast; the sender must pass a BasePlayerCar.
            playerCarReference = (BasePlayerCar)val;
        }

        public void subscribe()
        {
            BasePlayerCar.onPlayerRef += receivePlayerCarReference;
        }

        public void unsubscribe()
        {
            BasePlayerCar.onPlayerRef -= receivePlayerCarReference;
        }

        #endregion
    }
}
