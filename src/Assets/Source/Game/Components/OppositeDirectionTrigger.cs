/*
 * Box trigger marking the opposite-direction area. It is active only in two-way games and moves
 * itself onto the opposite-direction layer. Any collider entering or leaving it raises the static
 * onEnter or onExit event, and a warning is logged when no listener exists.
 */
using Assets.Source.DataControl.Components;
using Assets.Source.DataControl.GameData;
using Assets.Source.Utilities;
using UnityEngine;

namespace Assets.Source.Game.Components
{
    [RequireComponent(typeof(BoxCollider))]
    public class OppositeDirectionTrigger : CustomMono
    {
        public static event onTrigger onEnter;
        public static event onTrigger onExit;
        public void Awake()
        {
            initializeCustomMono();
        }

        public void Start()
        {
            // In any game type other than TWO_WAYS the object deactivates itself, so it never
            // fires its events.
            cGameObject.SetActive(GameDataContainer.instance.GameType == GameDataContainer.GAME_TYPE.TWO_WAYS);

            cBoxCollider.isTrigger = true;

            // The layer is forced so that the physics layer setup decides which colliders can
            // reach this trigger.
            if (cGameObject.layer != Constants.LAYER_OPP_DIR_NUM)
            {
                cGameObject.layer = Constants.LAYER_OPP_DIR_NUM;
            }

        }

        public void OnTriggerEnter(Collider other)
        {
            // Any live collider passes this check. Nothing here filters the collider; only layers
            // limit who triggers it.
            if (other)
            {
                sendEventEnter();
            }
        }

        public void OnTriggerExit(Collider other)
        {
            if (other)
            {
                sendEventExit();
            }
        }

        /// <summary>
        /// Listeners get no information about which collider entered, only that an entry happened.
        /// </summary>
        void sendEventEnter()
        {
            if (onEnter != null)
                onEnter();
            else
                Debug.LogWarning("No listeners found for event 'onEnter'");
        }

        void sendEventExit()
        {
            if (onExit != null)
                onExit();
            else
                Debug.LogWarning("No listeners found for event 'onExit'");
        }
    }
}
