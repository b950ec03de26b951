/*
 * Schedules a local Android notification for when lives refill, in the same way the level unlock
 * notification works. It schedules when focus is lost, notifications are on and at most three
 * lives are available. The notification is cancelled on start and whenever focus returns. Its id
 * is persisted under its own pref key so the two managers do not clash.
 */
using UnityEngine;
using System;

public class ShotsNotificationsManager : MonoBehaviour {

    public string notificationText = "Hey full lives";

    /// <summary>
    /// The threshold is inclusive: three or fewer available lives schedule a notification.
    /// </summary>
    public const int shotsCountForNotifications = 3;

    public const string shotsNotificationLocId = "PushNotification_Shots";

    public string NotificationText {
        get {
            string text = string.Empty;

            if (I2.Loc.LocalizationManager.TryGetTermTranslation(shotsNotificationLocId, out text)) {
                return text;
            }
            else return notificationText;
        }
    }


    int notifictionID = -1;

    /// <summary>
    /// Uses the same caching rules as the level manager: -1 means none is scheduled, prefs are read
    /// while the field is -1, and prefs are written only when the value changes.
    /// </summary>
    int NotifictionID {
        get {
            if (notifictionID == -1)
                notifictionID = PlayerPrefs.GetInt("ShotsNotificationID", -1);
            return notifictionID;
        }
        set {
            if (value != notifictionID) {
                notifictionID = value;
                PlayerPrefs.SetInt("ShotsNotificationID", notifictionID);
            }
        }
    }


    void Start() {
        ClearNotifications();
    }

    void OnApplicationFocus(bool focusStatus) {
        if (focusStatus) {
            ClearNotifications();
        }
        else {
            if (User.Player.Settings.Notifications && User.Player.Inventory.Lives.AvailableLivesCount <= shotsCountForNotifications ) {
                ScheduleNotification();
            }
        }
    }

    void ClearNotifications() {
        if (NotifictionID != -1) {
            EtceteraAndroid.cancelNotification(NotifictionID);
            NotifictionID = -1;
        }
    }

    void ScheduleNotification() {
        var lastDate = User.Player.Inventory.Lives.RefillTime;
        var now = DateTime.UtcNow;

        // If the refill time has already passed, the delay is zero or negative and is passed to
        // the scheduler unchanged.
        var seconds = (long)(lastDate - now).TotalSeconds;

        NotifictionID = EtceteraAndroid.scheduleNotification(seconds, "My Selfie Story", NotificationText);
       
    }

}
