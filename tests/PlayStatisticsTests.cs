/*
 * Checks that gaining focus counts a session and that losing it saves the time spent. The next
 * session reads that saved time back as LastTimeSpent.
 */
using System;
using UnityEngine;
using Xunit;

public class PlayStatisticsTests
{
    [Fact]
    public void Sessions_are_counted_and_time_spent_is_saved_and_restored()
    {
        Support.Start();
        Host.SetFocus(true);
        Assert.Equal(1, PlayerPrefs.GetInt("GameExperience.SessionsCount"));

        Host.SetFocus(false);
        var saved = TimeSpan.Parse(PlayerPrefs.GetString("GameExperience.TimeSpent"));
        Assert.True(saved > TimeSpan.Zero);

        Host.SetFocus(true);

        Assert.Equal(2, User.GameExperience.SessionsCount);
        Assert.Equal(saved, User.GameExperience.LastTimeSpent);
    }
}
