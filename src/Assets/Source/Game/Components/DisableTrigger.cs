/*
 * Box trigger that reports every collider tagged TrafficCarTag entering it by raising a static
 * event with that object, and warns when no one listens.
 */
using UnityEngine;

namespace Assets.Source.Game.Components
{
    [RequireComponent(typeof(BoxCollider))]
    public class DisableTrigger : MonoBehaviour
    {
        public static event onDisableTrigger onTouchDisable;

        public void Start()
        {
            // The collider is forced into trigger mode so overlaps call OnTriggerEnter instead of
            // producing physical collisions.
            GetComponent<BoxCollider>().isTrigger = true;
        }

        public void OnTriggerEnter(Collider other)
        {
            if(other.tag == "TrafficCarTag")
            {
                // The touching car's GameObject is passed along so listeners know which car
                // reached the trigger.
                if (onTouchDisable != null)
                    onTouchDisable(other.gameObject);
                else
                    Debug.LogWarning("No listeners found for event 'onTouchDisable'");
            }
        }
    }
}
