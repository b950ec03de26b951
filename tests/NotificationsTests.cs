/*
 * Checks that losing focus schedules local notifications for the lives refill and for a played
 * time level, and that regaining focus cancels them. The second test checks that turning the
 * setting off stops them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class NotificationsTests
{
    [Fact]
    public void Losing_focus_schedules_lives_and_level_notifications_and_regaining_it_cancels_them()
    {
        Support.Start();
        for (int i = 0; i < 8; i++) User.Player.Inventory.Lives.SpendLife();
        var timeLevel = User.Player.GameScenario.TimeEpisode.Levels[0];
        timeLevel.Unlock();
        timeLevel.SetResult(true, 50, 1);

        Host.SetFocus(false);

        Assert.Equal(2, EtceteraAndroid.Notifications.Count);
        // 8 missing lives at 20 minutes each refill in 9600 s; the range allows a minute for time
        // already passed.
        Assert.InRange(EtceteraAndroid.Notifications.Single(n => n.text == "Hey full lives").secondsFromNow, 8 * 20 * 60 - 60, 8 * 20 * 60);
        // The other notice belongs to the time level and is about an hour away.
        Assert.InRange(EtceteraAndroid.Notifications.Single(n => n.text != "Hey full lives").secondsFromNow, 59 * 60, 60 * 60);

        Host.SetFocus(true);

        Assert.Empty(EtceteraAndroid.Notifications);
    }

    [Fact]
    public void Nothing_is_scheduled_with_notifications_off()
    {
        Support.Start();
        for (int i = 0; i < 8; i++) User.Player.Inventory.Lives.SpendLife();
        User.Player.Settings.Notifications = false;

        Host.SetFocus(false);

        Assert.Empty(EtceteraAndroid.Notifications);
    }
}
