// Stand-in for the Heyzap ads SDK: remembers what it was told; ads are fetched and shown at once (a shown
// interstitial is fetched again for the next request), and a
// shown rewarded video reports incentivized_result_complete to the listener, as when watched to the end.
using System.Collections.Generic;

namespace Heyzap {
    public static class HeyzapAds {
        public const int FLAG_NO_OPTIONS = 0;
        public static string publisherId;
        public static void Start(string publisher_id, int options) => publisherId = publisher_id;
    }

    public static class HZInterstitialAd {
        public static int fetched, shown;
        public static void Fetch() => fetched++;
        public static bool IsAvailable() => fetched > shown;
        public static void Show() { if (IsAvailable()) { shown++; fetched++; } }
    }

    public static class HZIncentivizedAd {
        public delegate void AdDisplayListener(string state, string tag);
        public static int fetched, shown;
        static AdDisplayListener listener;
        public static void Fetch() => fetched++;
        public static bool IsAvailable() => fetched > 0;
        public static void SetDisplayListener(AdDisplayListener l) => listener = l;
        public static void Show() {
            shown++;
            listener?.Invoke("show", "");
            listener?.Invoke("incentivized_result_complete", "");
            listener?.Invoke("hide", "");
        }
    }
}
