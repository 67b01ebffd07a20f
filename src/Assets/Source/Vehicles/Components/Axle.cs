using System;

namespace Assets.Source.Vehicles.Components
{
    /// <summary> A pair of wheels; front axles steer and spin, rear axles only spin.
    /// </summary>
    [Serializable]
    public class Axle
    {
        public enum AXLE { FRONT, REAR }

        public AXLE axleType;

        public WheelObject leftWheel;
        public WheelObject rightWheel;
    }
}
