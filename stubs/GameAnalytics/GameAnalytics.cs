// Stand-in for the GameAnalytics SDK: design events are recorded, nothing is sent.
using System.Collections.Generic;

namespace GameAnalyticsSDK {
    public static class GameAnalytics {
        public static readonly List<KeyValuePair<string, float?>> events = new List<KeyValuePair<string, float?>>();
        public static void NewDesignEvent(string eventName) => events.Add(new KeyValuePair<string, float?>(eventName, null));
        public static void NewDesignEvent(string eventName, float eventValue) => events.Add(new KeyValuePair<string, float?>(eventName, eventValue));
    }
}
