/*
 * On start it cancels any pending Android notification and schedules a new one. It also records
 * the last play time in PlayerPrefs as a DateTime binary string. If more than a day has passed
 * since the previous play, it sets a stored slow-notification flag, and that flag selects FUTURE
 * as the delay.
 */
using UnityEngine;
using System;
using Prime31;

public class MainMenu : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Both delays are in seconds: 60*60*24 is 86400, one day.
        var OFFSET = 60 * 60 * 24;
        var FUTURE = 60 * 60 * 24;

        //cancel previous notification first
        int previousNotifId = PlayerPrefs.GetInt("previousnotifyid", -1);
        if (previousNotifId != -1)
        {
            EtceteraAndroid.cancelNotification(previousNotifId);
        }

        EtceteraAndroid.cancelAllNotifications();

        //update last played time
        if (!PlayerPrefs.HasKey("lastplayedtime"))
        {
            // On the first run this is seeded with the current time, so the gap below is close to
            // zero and the flag stays unset.
            PlayerPrefs.SetString("lastplayedtime", System.DateTime.Now.ToBinary().ToString());
        }

        System.DateTime lastTime = System.DateTime.FromBinary(System.Convert.ToInt64(PlayerPrefs.GetString("lastplayedtime", "0")));
        System.DateTime nowTime = System.DateTime.Now;
        System.TimeSpan ts = nowTime - lastTime;

        //if has not played for longer than the offset switch to slow notifications
        if (ts.TotalSeconds > OFFSET)
        {
            // Nothing here clears the flag, so it stays in effect on later starts.
            PlayerPrefs.SetInt("slownotifies", 1);
        }

        PlayerPrefs.SetString("lastplayedtime", System.DateTime.Now.ToBinary().ToString());

        //register new notification
        long addTime = OFFSET;

        int slownotifies = PlayerPrefs.GetInt("slownotifies", 0);

        if (slownotifies != 0)
        {
            addTime = FUTURE;
        }

        var config = new AndroidNotificationConfiguration(addTime, "Traffic Racing Hero", I2.Loc.ScriptLocalization.Get("DAILYREWARD/notifytext"), "Traffic Racing Hero");
        int notificationId = EtceteraAndroid.scheduleNotification(config);

        // The id is saved so the next start can cancel this notification.
        PlayerPrefs.SetInt("previousnotifyid", notificationId);

        Debug.Log("Notification registered with id " + notificationId);

    }

    // Update is called once per frame
    void Update()
    {

    }
}
