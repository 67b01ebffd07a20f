using UnityEngine;

using Assets.Source.Vehicles.Components;

namespace Assets.Source.Vehicles.Components
{
    /// <summary> This is a data container that is serializable
    /// and can be passed around in order to build and 
    /// handle the current creator stats and models.
    /// </summary>
    [System.Serializable]
    public class VehicleCreatorModule
    {
        #region Public Properties

        /// <summary> Name of the body model currently used in the
        /// creator computations.
        /// </summary>
        public string bodyResourceName;

        /// <summary> Name of the wheel model currently used in the
        /// creator computations.
        /// </summary>
        public string wheelResourceName;

        /// <summary> Name of the paint currently used in the
        /// creator computations.
        /// </summary>
        public string paintResourceName;

        /// <summary> This is the roman based representation
        /// of the speed the player vehicle has.
        /// </summary>
        public ushort speed;
        
        /// <summary> This is the roman based representation
        /// of the handling the player vehicle has.
        /// </summary>
        public ushort handling;

        /// <summary> This is the roman based representation
        /// of the braking the player vehicle has
        /// </summary>
        public ushort braking;

        #endregion
        #region Public Methods

        /// <summary>
        /// Values are stored as given, with no clamping; ushort keeps each stat within 0 to 65535.
        /// </summary>
        public VehicleCreatorModule(string bodyResourceName, string wheelResourceName, string paintResourceName, ushort speed, ushort handling, ushort braking)
        {
            this.bodyResourceName = bodyResourceName;
            this.wheelResourceName = wheelResourceName;
            this.paintResourceName = paintResourceName;
            this.speed = speed;
            this.handling = handling;
            this.braking = braking;
        }

        /// <summary> This method is used to update this creator module
        /// so its data and values are kept and can be used
        /// througout the session.
        /// </summary>
        public void updateCreator(string bodyResourceName, string wheelResourceName, string paintResourceName, ushort speed, ushort handling, ushort braking)
        {
            // Overwrites every field of this same instance, so every holder of the reference sees
            // the new body, wheel, paint and stats at once. No new module is created, and the
            // resource names are not checked against anything here.
            this.bodyResourceName = bodyResourceName;
            this.wheelResourceName = wheelResourceName;
            this.paintResourceName = paintResourceName;
            this.speed = speed;
            this.handling = handling;
            this.braking = braking;
        }

        #endregion
    }
}
