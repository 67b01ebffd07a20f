using UnityEngine;

namespace Assets.Source.Timing
{
    public class TimeMaster : MonoBehaviour
    {
        /// <summary>
        /// Time Flow can be only positive/zero ( we can not Revert Time )
        /// Range from <0,1> = <(0%) "STOP", (100%) "Full Speed">
        /// </summary>
        public float TimeFlow
        {
            get
            {
                return Time.timeScale;
            }
            set
            {
                // Values outside 0..1 are ignored and the current scale stays, so game speed can
                // only be lowered.
                if (value >= 0 && value <= 1)
                {
                    Time.timeScale = value;
                }
            }
        }

        public void slowDownGradually()
        {
        }
    }
}
