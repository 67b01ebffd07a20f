using UnityEngine;

namespace Assets.Source.Vehicles.Components
{
    /// <summary> Anchor collection.
    /// </summary>
    [System.Serializable]
    public class WheelsAnchors
    {
        #region Public Properties

        /// <summary> Anchor for front left wheel.
        /// </summary>
        public Transform anchorFL;

        /// <summary> Anchor for front right wheel.
        /// </summary>
        public Transform anchorFR;

        /// <summary> Anchor for rear left wheel.
        /// </summary>
        public Transform anchorRL;

        /// <summary> Anchor for rear right wheel.
        /// </summary>
        public Transform anchorRR;

        #endregion
        #region Public Methods
        
        /// <summary> 
        /// Currently used for transposing
        /// anchors from one collection to another
        /// </summary>
        public WheelsAnchors() { }

        /// <summary> This method is used in the tranposing process as mentioned above.
        /// 
        /// </summary>
        /// <param name="anchorFL"></param>
        /// <param name="anchorFR"></param>
        /// <param name="anchorRL"></param>
        /// <param name="anchorRR"></param>
        public WheelsAnchors(Transform anchorFL, Transform anchorFR, Transform anchorRL, Transform anchorRR)
        {
            // Transform is a reference type, so the anchors are shared with the source, not
            // duplicated. The parameterless constructor leaves all four null.
            this.anchorFL = anchorFL;
            this.anchorFR = anchorFR;
            this.anchorRL = anchorRL;
            this.anchorRR = anchorRR;
        }

        #endregion

    }
}
