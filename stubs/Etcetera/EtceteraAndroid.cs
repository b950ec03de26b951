// Stand-in for Prime31's Etcetera Android plugin (device): keeps scheduled local notifications, records review-page requests.
using System.Collections.Generic;

public static class EtceteraAndroid
{
    public class Notification
    {
        public int id;
        public long secondsFromNow;
        public string title;
        public string text;
    }

    // Ids keep growing for the whole process, so an id remembered from earlier never names a newer notification.
    static int lastId;
    static readonly List<Notification> notifications = new List<Notification>();

    /// <summary>Notifications scheduled and not cancelled. For tests.</summary>
    public static IReadOnlyList<Notification> Notifications { get { return notifications; } }
    public static int ReviewPageRequestCount { get; private set; }

    public static int scheduleNotification(long secondsFromNow, string title, string text)
    {
        var n = new Notification { id = ++lastId, secondsFromNow = secondsFromNow, title = title, text = text };
        notifications.Add(n);
        return n.id;
    }

    public static void cancelNotification(int notificationId)
    {
        notifications.RemoveAll(n => n.id == notificationId);
    }

    public static void openReviewPageInPlayStore(bool openInBrowser)
    {
        ReviewPageRequestCount++;
    }

    /// <summary>For tests: no notification, no request recorded.</summary>
    public static void Reset()
    {
        notifications.Clear();
        ReviewPageRequestCount = 0;
    }
}
