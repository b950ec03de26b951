/*
 * Seeds player prefs so that Level05 counts as completed with one win and the time episode as
 * updated 61 minutes ago. It then boots the initialization scene and checks the main menu's time
 * level list. Level06 stays hidden, with the available marker showing, until the list is disabled
 * and enabled again.
 */
using System;
using UnityEngine;
using Xunit;

public class TimeLevelsTests
{
    [Fact]
    public void Next_time_level_unlocks_once_its_minutes_passed_after_the_previous_was_completed()
    {
        Support.Fresh();
        PlayerPrefs.SetInt("User.Player.Levels.Level05", 1);
        PlayerPrefs.SetInt("User.Player.Levels.Level05.Wins", 1);
        PlayerPrefs.SetString("User.Player.TimeEpisodeUpdated.Time", DateTime.UtcNow.AddMinutes(-61).ToString());
        Scenes.Register();
        Application.LoadLevel(Scenes.Initialization);
        Host.Run(1.5f);

        var list = Support.Find<MainMenuViewController>().timeLevelListController;
        var level05 = list.listItems[0];
        var level06 = list.listItems[1];
        Assert.True(level05.gameObject.activeSelf);
        Assert.False(level06.gameObject.activeSelf);
        Assert.True(list.availableTimeLevelMarker.activeSelf);

        // Re-enabling the list is what the test relies on to run the unlock check, since before it
        // Level06 is inactive.
        list.gameObject.SetActive(false);
        list.gameObject.SetActive(true);

        Assert.True(User.Player.GameScenario.TimeEpisode.Levels[1].IsUnlocked);
        Assert.True(level06.gameObject.activeSelf);
        Assert.False(list.availableTimeLevelMarker.activeSelf);
        Assert.Empty(Host.Errors);
    }
}
