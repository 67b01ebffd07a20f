/*
 * Marks a spot where traffic can spawn. Every frame it checks a sphere around its position against
 * the traffic layer and exposes the result as IsBusy. In the editor it draws that sphere red when
 * occupied and green when free.
 */
using UnityEngine;
using Assets.Source.Utilities;
using Assets.Source.DataControl.Components;

namespace Assets.Source.Game.Components
{
    public class SpawnZone : CustomMono
    {
        [SerializeField]
        bool _isBusy;

        public bool IsBusy { get { return _isBusy; } private set { _isBusy = value; } }
       
        public void Awake()
        {
            initializeCustomMono();
        }

        public void Start()
        {
            cGameObject.layer = Constants.LAYER_SPAWN_ZONE_NUM;
        }

        public void Update()
        {
            // The check is repeated every frame, so IsBusy reflects only the last Update and may
            // be stale within the same frame.
            IsBusy = Physics.CheckSphere(cTransform.position, Constants.OVERLAP_SPHERE_RADIUS_10, Constants.LAYER_TRAFFIC_MASK);
        }

        public void OnDrawGizmos()
        {
            // The transform cache is filled in Awake, which may not have run when gizmos are drawn
            // in edit mode, hence the null guard.
            if (cTransform != null)
            {
                Gizmos.color = IsBusy ? Color.red : Color.green;
                Gizmos.DrawWireSphere(cTransform.position, Constants.OVERLAP_SPHERE_RADIUS_10);
            }
        }
    }
}
