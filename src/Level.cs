/*
 * Represents one playable level, pairing its config with player progress saved in PlayerPrefs. A
 * level is locked while no saved data exists. Unlock creates the data, and SetResult updates and
 * saves it. Both report to the owning ILevelOwner, which forwards the change.
 */
using UnityEngine;

public class Level {
    private PlayerLevelData data;

    private Level() {
    }

    public Level(LevelConfig config, ILevelOwner owner)
    {
        this.Config = config;
        this.Owner = owner;
    }

    public ILevelOwner Owner { get; private set; }

    public LevelConfig Config { get; private set; }

    public string ID
    {
        get { return Config.ID; }
    }

    /// <summary>
    /// Loaded on first access. A null result is not cached, so a locked level checks prefs again
    /// each time.
    /// </summary>
    public PlayerLevelData Data
    {
        get
        {
            if (data == null)
            {
                data = PlayerLevelData.LoadFromPrefs(this.ID);
            }
            return data;
        }
        private set
        {
            if (value == data)
            {
                return;
            }
            data = value;
        }
    }

    /// <summary>
    /// Unlocked means saved data exists for this ID.
    /// </summary>
    public bool IsUnlocked
    {
        get { return Data != null; }
    }

    public bool IsCompleted
    {
        get { return this.IsUnlocked && this.Data.Wins > 0; }
    }

    /// <summary>
    /// Next score to aim for. With the default likes of 100, 200 and 300, a highscore of 150
    /// targets 200 and a highscore of 350 targets 350.
    /// </summary>
    public int TargetScore
    {
        get {
            return Config.levelLikes.GetTarget(Data.Highscores);
        }
    }

    public int TargetRating
    {
        get {
            return Data.Raiting + 1;
        }
    }

    /// <summary>
    /// The PlayerLevelData constructor writes the marker key, so the level stays unlocked after a
    /// reload even before SaveToPrefs runs.
    /// </summary>
    public void Unlock()
    {
        if (!IsUnlocked)
        {
            Data = new PlayerLevelData(this.ID);
            Owner.NotifyLevelUnlocked(this);
        }
    }

    /// <summary>
    /// Attempts counts every call. Highscore and rating only rise, and only on a completed run.
    /// </summary>
    public void SetResult(bool completed, int score, int rating)
    {
        bool wasCompleted = IsCompleted;
        Data.Attempts += 1;
        if (completed)
        {
            if (Data.Highscores < score)
            {
                Data.Highscores = score;
            }
            if (Data.Raiting < rating)
            {
                Data.Raiting = rating;
            }
            Data.Wins += 1;
        }
        Data.SaveToPrefs();

        // The owner hears only about the first completion.
        if (!wasCompleted && IsCompleted)
        {
            Owner.NotifyLevelCompleted(this);
        }
    }
}
