/*
 * Boots with an old-format PlayerData entry and checks that it is converted into the current
 * per-level prefs keys and then deleted.
 */
using UnityEngine;
using Xunit;

public class MigrateTests
{
    [Fact]
    public void Old_player_data_adds_followers_sets_level_data_and_is_deleted()
    {
        Support.Fresh();
        // Each missions entry is itself a JSON string nested inside the outer JSON. Its two
        // attempts become Attempts 2 for Level01.
        PlayerPrefs.SetString("PlayerData", """{"followers":5,"misisonsData":["{\"missionId\":\"Mission_1\",\"highscore\":65,\"attempts\":[0,70]}"]}""");
        Scenes.Register();
        Application.LoadLevel(Scenes.Initialization);
        Host.Run(1.5f);

        Assert.Equal(5, PlayerPrefs.GetInt("User.Player.Inventory.Followers.Count"));
        Assert.True(Support.Level("Level01").IsUnlocked);
        Assert.Equal(65, PlayerPrefs.GetInt("User.Player.Levels.Level01.Highscores"));
        Assert.Equal(2, PlayerPrefs.GetInt("User.Player.Levels.Level01.Raiting"));
        Assert.Equal(2, PlayerPrefs.GetInt("User.Player.Levels.Level01.Attempts"));
        Assert.Equal(1, PlayerPrefs.GetInt("User.Player.Levels.Level01.Wins"));
        Assert.False(PlayerPrefs.HasKey("PlayerData"));
        Assert.Empty(Host.Errors);
    }
}
