/*
 * Holds per-level player statistics, with a subclass that stores them in PlayerPrefs under keys
 * built from "User.Player.Levels." and the level ID. The key without a suffix marks the level as
 * unlocked. Four suffixed keys hold the statistics that SaveToPrefs writes.
 */
using UnityEngine;

public class LevelData {

    public LevelData(string id)
    {
        ID = id;
    }

    protected LevelData() {
        
    }

    public string ID { get; protected set; }

    public int Highscores { get; set; }

    public int Raiting { get; set; }

    public int Attempts { get; set; }

    public int Wins { get; set; }

    /// <summary>
    /// True until the first result is recorded.
    /// </summary>
    public bool IsFirstTime { get { return Attempts == 0; } }
}

public class PlayerLevelData : LevelData
{

    /// <summary>
    /// Writes the marker key right away, so creating this object is what makes LoadFromPrefs find
    /// the level.
    /// </summary>
    public PlayerLevelData(string id)
    {
        this.ID = id;
        PlayerPrefs.SetInt("User.Player.Levels." + this.ID, 1);
    }

    protected PlayerLevelData()
        : base()
    {

    }

    /// <summary>
    /// Returns null when there is no marker key, which Level reads as locked. Missing statistic
    /// keys default to 0.
    /// </summary>
    public static PlayerLevelData LoadFromPrefs(string id)
    {
        if (PlayerPrefs.HasKey("User.Player.Levels." + id))
        {
            PlayerLevelData savedData = new PlayerLevelData()
            {
                ID = id,
                Highscores = PlayerPrefs.GetInt("User.Player.Levels." + id + ".Highscores", 0),
                Raiting = PlayerPrefs.GetInt("User.Player.Levels." + id + ".Raiting", 0),
                Attempts = PlayerPrefs.GetInt("User.Player.Levels." + id + ".Attempts", 0),
                Wins = PlayerPrefs.GetInt("User.Player.Levels." + id + ".Wins", 0),
            };
            return savedData;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Leaves the marker key untouched.
    /// </summary>
    public void SaveToPrefs()
    {
        PlayerPrefs.SetInt("User.Player.Levels." + ID + ".Highscores", Highscores);
        PlayerPrefs.SetInt("User.Player.Levels." + ID + ".Raiting", Raiting);
        PlayerPrefs.SetInt("User.Player.Levels." + ID + ".Attempts", Attempts);
        PlayerPrefs.SetInt("User.Player.Levels." + ID + ".Wins", Wins);
    }
}
