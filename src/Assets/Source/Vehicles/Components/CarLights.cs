using UnityEngine;

namespace Assets.Source.Vehicles.Components
{
    /// <summary> Lights of the car prefab. The stop lights are shown while braking.
    /// </summary>
    public class CarLights : MonoBehaviour
    {
        public GameObject carStopLights;
    }
}
