/*
 * Box trigger that raises a static, argument-free event whenever a collider tagged TrafficCarTag
 * enters it, and warns when no listener is attached.
 */
using UnityEngine;

namespace Assets.Source.Game.Components
{
    [RequireComponent(typeof(BoxCollider))]
    public class EnableTrigger : MonoBehaviour
    {
        public static event onEnableTrigger onTouchEnable;

        public void Start()
        {
            // Trigger mode is forced so that entering calls OnTriggerEnter instead of causing a
            // collision.
            GetComponent<BoxCollider>().isTrigger = true;
        }

        public void OnTriggerEnter(Collider other)
        {
            if(other.tag == "TrafficCarTag")
            {
                if (onTouchEnable != null)
                    onTouchEnable();
                else
                    Debug.LogWarning("No listeners found for event 'onTouchEnable'");
            }
        }
    }
}
