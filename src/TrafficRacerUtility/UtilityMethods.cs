namespace TrafficRacerUtility {
    public static class UtilityMethods {

        /// <summary>
        /// Maps value from the range fromMin..fromMax onto toMin..toMax, without clamping. For
        /// example, 50 in 0..100 onto 1..3 gives 2.
        /// </summary>
        public static float getMappedValue(float value, float fromMin, float fromMax, float toMin, float toMax) {
            return toMin + (value - fromMin) * (toMax - toMin) / (fromMax - fromMin);
        }
    }
}
