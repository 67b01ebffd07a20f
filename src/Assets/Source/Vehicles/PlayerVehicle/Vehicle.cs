using System;
using UnityEngine;

using Assets.Source.Vehicles.Base;

using Assets.Source.InputControl;

using Assets.Source.Game.Race;



namespace Assets.Source.Vehicles.PlayerVehicle
{
    /// <summary> Object controlled by the player, this class serves as
    /// the main interface to intialize and maintain the players car.
    /// </summary>
    public class Vehicle : BasePlayerCar
    {
        #region Protected Properties

        /// <summary> This is the internal member access version of this vehicle object.
        /// This is typically used during object subscription to relay a reference
        /// to this object to any object subscribed to the respective event.
        /// </summary>
        /// <value>The child class.</value>
        protected override BasePlayerCar childClass { get { return this; } }
        #endregion
        #region Public Methods
        #region Unity Event Functions

        /// <summary> Contains the logic responsible for the management of events within this class,
        /// most notably the subscription and unsubscription of said events.
        /// </summary>
        public void OnEnable()
        {
            // Subscribing in OnEnable and unsubscribing in OnDisable keeps the handlers paired
            // across disable and enable cycles.
            subscribe();
        }

        /// <summary> Contains the logic responsible for the management of events within this class,
        /// most notably the subscription and unsubscription of said events.
        /// </summary>
        public void OnDisable()
        {
            unsubscribe();
        }

        /// <summary> Custom monobehavior that is called for the vehicle to configure itself.
        /// at this point, objects like the parent will always be valid.
        /// </summary>
        public void Awake()
        {
            // Runs before any Start, so initializeCustomMono has finished before initializeVehicle
            // and before other objects' Start.
            initializeComponents();
        }

        /// <summary> This method serves to intialize the vehicle into accepting various controls,
        /// namely, the physics, sensor data, specs, model resources and so forth.
        /// </summary>
        public void Start()
        {
            initializeVehicle();
        }

        /// <summary> This method serves to adjust the vehicle within the brains of the contained components,
        /// more specifically, velocity, aggregate of the sensors, forces and so forth is updated within this
        /// method.
        /// </summary>
        public void Update()
        {
            updateVehicle();
        }

        #endregion

        /// <summary>  This member aggregates the methods that are responsible for the initialization of the
        /// various unity components used within the system. It serves as the root.
        /// </summary>
        protected override void initializeComponents()
        {
            initializeCustomMono();
        }

        /// <summary> This method serves as the entire unified init interface for the entire vehicle,
        /// its game objects, colliders, sensors, speed metrics, accidents and so forth.
        /// </summary>
        protected override void initializeVehicle()
        {
            // Sent first in Start; objects that subscribed in their OnEnable receive the car
            // before any Update.
            sendPlayerReference();
            initializeModules();

            initializePlayerGameObject();
            initializeLights();
            initializeCollisions();
            initializePhysics();
            initializeWheels();
            inititlaizeBody();
            initializeAudio();
        }

        /// <summary> This method serves as the entire unified update interface for the entire vehicle,
        /// components seen within init are to be updated.
        /// </summary>
        protected override void updateVehicle()
        {
            // Controls, modules, dashboard, collisions and audio update only while the race is on;
            // otherwise speed and steering stay frozen.
            if(RaceMaster.instance.IsGameOn)
            {
                // Controls are refreshed before updateModules, so the modules read this frame's
                // input.
                updateControls();
                updateMisc();

                updateModules();
                updateDashboard();
                updateCollisions();
                updateCarAudio();
            }

            // Accident handling runs every frame, even while the race is not on.
            updateAccidentHandling();
        }
        #endregion
    }
}
