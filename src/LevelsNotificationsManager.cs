/*
 * Schedules a local Android notification for the next timed level unlock when the app loses focus.
 * It cancels that notification on start and whenever focus returns. The scheduled id is kept in
 * PlayerPrefs, so a notification left over from an earlier session can still be cancelled.
 */
using UnityEngine;
using System;

public class LevelsNotificationsManager :MonoBehaviour {

    public string notificationText = "There is a new photo with Sophie";

    public const string levelsNotificationLocId = "PushNotification_Levels";

    public string NotificationText {
        get {
            string text = string.Empty;
            
            // Uses the localized term when one exists and falls back to the inspector text
            // otherwise.
            if (I2.Loc.LocalizationManager.TryGetTermTranslation(levelsNotificationLocId, out text)) {
                return text;
            }
            else return notificationText;
        }
    }


    /// <summary>
    /// -1 means no notification is scheduled. The getter reads prefs only while the field is -1,
    /// and the setter writes prefs only when the value changes.
    /// </summary>
    int notifictionID = -1;

    int NotifictionID {
        get {
            if (notifictionID == -1)
                notifictionID = PlayerPrefs.GetInt("LevelsNotificationID", -1);
            return notifictionID;
        }
        set {
            if (value != notifictionID) {
                notifictionID = value;
                PlayerPrefs.SetInt("LevelsNotificationID", notifictionID);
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
            // Schedules only when notifications are enabled and the unlock time is still in the
            // future. NextLevelUnlockTime returns the current time when nothing is pending, so
            // that case schedules nothing.
            if (User.Player.Settings.Notifications) {
                var lastDate = User.Player.GameScenario.TimeEpisode.NextLevelUnlockTime;
                var now = DateTime.UtcNow;

                if (lastDate.CompareTo(now)>0)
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
        var lastDate = User.Player.GameScenario.TimeEpisode.NextLevelUnlockTime;
        var now = DateTime.UtcNow;
        // The cast drops the fractional part of the delay; for example, 90.7 seconds becomes 90.
        var seconds = (long)(lastDate - now).TotalSeconds;


        // The id returned for the new notification replaces the stored one, so the next focus gain
        // cancels it.
        NotifictionID = EtceteraAndroid.scheduleNotification(seconds, "My Selfie Story", NotificationText);

    }
}
