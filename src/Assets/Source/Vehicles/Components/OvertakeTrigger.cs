/*
 * A box trigger that reports an overtake: when a collider tagged as the player enters, it raises
 * the static `onOvertakeTrigger` once, then ignores entries until a 3-second countdown in `Update`
 * re-arms it. On `Start` the box becomes a trigger and is resized to 80% width and 2.5× length.
 */
using Assets.Source.Utilities;
using UnityEngine;

namespace Assets.Source.Vehicles.Components
{
    [RequireComponent(typeof(BoxCollider))]
    public class OvertakeTrigger : CustomMono
    {
        bool _wasTriggered;
        float _delayTimer = 3f;

        public static event onOvertake onOvertakeTrigger;

        public void Awake()
        {
            initializeCustomMono();
        }

        public void Start()
        {
            initializeCollider();
            initializeOvertakeTrigger();
            

            var box = GetComponent<BoxCollider>();
            // For example, a size of (2, 1, 4) becomes (1.6, 1, 10).
            box.size = new Vector3(box.size.x*0.8f, box.size.y, box.size.z*2.5f);
        }

        public void Update()
        {
            reenableTrigger();
        }

        public void OnTriggerEnter(Collider other)
        {
            if (other.tag == "PlayerVehicleTag")
            {
                if (!_wasTriggered)
                {
                    _wasTriggered = true;
                    sendScore();
                }
            }
        }

        private void reenableTrigger()
        {
            if (_wasTriggered)
            {
                // The countdown runs only after a hit. It resets to 3 when re-armed, so after 3.0
                // s of frames the next entry counts again.
                _delayTimer -= Time.deltaTime;

                if (_delayTimer <= 0f)
                {
                    _wasTriggered = false;
                    _delayTimer = 3f;
                }
            }
        }

        void initializeCollider()
        {
            GetComponent<BoxCollider>().isTrigger = true;
        }

        void initializeOvertakeTrigger()
        {
            
        }

        void sendScore()
        {
            if (onOvertakeTrigger != null)
            {
                onOvertakeTrigger();
            }
            else
            {
                Debug.LogWarning("No listeners found for event 'onOvertakeTrigger'");
            }
        }
    }
}
