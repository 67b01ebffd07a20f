using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Used by DOTweenAnimation's custom editor
    /// </summary>
    public static class DOTweenAnimationExtensions
    {
        /// <summary>
        /// True when the component is assignable to T. A null component gives false.
        /// </summary>
        public static bool IsSameOrSubclassOf<T>(this Component t)
        {
            return t is T;
        }
    }
}
