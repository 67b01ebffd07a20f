// Stand-in for Prime31's Etcetera plugin (local notifications): notifications are kept with their ids,
// nothing reaches a device.
using System.Collections.Generic;

namespace Prime31 {
    public class AndroidNotificationConfiguration {
        public long secondsFromNow;
        public string title, subtitle, tickerText;
        public AndroidNotificationConfiguration(long secondsFromNow, string title, string subtitle, string tickerText) {
            this.secondsFromNow = secondsFromNow; this.title = title; this.subtitle = subtitle; this.tickerText = tickerText;
        }
    }

    public static class EtceteraAndroid {
        public static readonly Dictionary<int, AndroidNotificationConfiguration> scheduled = new Dictionary<int, AndroidNotificationConfiguration>();
        static int lastId;
        /// <summary>
        /// This stub only records the configuration under a new id, counting up from 1. Nothing is
        /// scheduled or shown, unlike the plugin, which posts an Android notification.
        /// </summary>
        public static int scheduleNotification(AndroidNotificationConfiguration config) {
            scheduled[++lastId] = config;
            return lastId;
        }
        public static void cancelNotification(int notificationId) => scheduled.Remove(notificationId);
        public static void cancelAllNotifications() => scheduled.Clear();
    }
}
