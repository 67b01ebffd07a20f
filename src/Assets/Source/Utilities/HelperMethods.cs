namespace Assets.Source.Utilities
{
    public static class HelperMethods
    {
        /// <summary>
        /// Returns -1 or 1 with equal chance.
        /// </summary>
        public static int getRandomSign()
        {
            return UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1;
        }
    }
}
