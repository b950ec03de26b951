/*
 * A timed episode whose levels unlock one after another as time passes. Each level, in list order,
 * waits its configured minutes counted from UpdatedTime; that time is reset when a level is first
 * won and is persisted in PlayerPrefs. A locked level can unlock only when every level before it
 * is completed. IsAnyAvailableLevels, NextLevelUnlockTime and Update share that walk and stop at
 * the first level that blocks it. LoadFromPrefs is the only way to create an instance.
 */
using UnityEngine;

using MiniJSON;
using System.Collections.Generic;
using System;
using System.Globalization;



public class TimeEpisode : ILevelOwner {


	private TimeEpisode() {}

    public static TimeEpisode LoadFromPrefs(TimeEpisodeConfig config, GameScenario scenario) {
        var te = new TimeEpisode();
        te.Owner = scenario;
        te.Config = config;
        // Saved in the round-trip format, which reads the same in every culture; a time saved
        // before that is in the device's culture.
        string savedTime = PlayerPrefs.GetString("User.Player.TimeEpisodeUpdated.Time", DateTime.UtcNow.ToString("o"));
        DateTime time;
        if (!DateTime.TryParseExact(savedTime, "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out time))
            time = DateTime.Parse(savedTime);
        // Assigning through the setter writes the value back in round-trip format, so a time saved
        // in the older format is converted on first load.
        te.UpdatedTime = time;
        var list = new List<Level>();
            

        foreach (var teLevel in config.levels) {
            // Each level takes this episode as its owner, which is how completions and unlocks are
            // reported back.
            var lvl = new Level(teLevel.level,te);          
            list.Add(lvl);
        }

            

        te.Levels = list;

        return te;
    }

    public GameScenario Owner { get; private set; }

    public TimeEpisodeConfig Config {
        get; private set;
    }

    public List<Level> Levels {
        get; private set;
    }

    public List<Level> UnlockedLevels {
        get {
            var unlockedLevels = new List<Level>();
            foreach (var lvl in Levels) {
                if (lvl.IsUnlocked) {
                    unlockedLevels.Add(lvl);
                }
            }
            return unlockedLevels;
        }
    }

    /// <summary>
    /// Walks from the end to find the last unlocked level in list order; returns null when none is
    /// unlocked.
    /// </summary>
    Level CurrentLevel {
        get {
            for (int i = Levels.Count - 1; i >= 0; i--) {
                if (Levels[i].IsUnlocked)
                    return Levels[i];
            }
            return null;
        }
    }

    public bool IsAnyAvailableLevels {
        get {          
            var anyWasNotCompleted = true;
            for (int i = 0; i < Levels.Count; i++) {
                // Example: A completed, B unlocked but not completed, C locked. At C the flag
                // holds B's incomplete state, so the walk returns false without checking C's
                // timer.
                if (!anyWasNotCompleted)
                    return false;
                var lvl= Levels[i];
                if (!lvl.IsUnlocked) {
                    // Example: UpdatedTime is 10:00 and the level needs 30 minutes; at 10:31 this
                    // returns true.
                    if (DateTime.UtcNow.Subtract(UpdatedTime).TotalMinutes > Config.GetMinutesToUnlockLevel(lvl.ID)) {

                        return true;
                    }                   
                }
                anyWasNotCompleted = lvl.IsCompleted;
            }
            return false;
        
        }
    }

    public DateTime NextLevelUnlockTime {
        get {           
            var anyWasNotCompleted = true;
            for (int i = 0; i < Levels.Count; i++) {
                // Returns the current time when an earlier level is incomplete or every level is
                // unlocked, so callers comparing with now see nothing pending.
                if (!anyWasNotCompleted)
                    return DateTime.UtcNow;
                var lvl = Levels[i];
                if (!lvl.IsUnlocked) {
                    // Gives the unlock time of the first locked level whose earlier levels are all
                    // completed.
                    return UpdatedTime.AddMinutes(Config.GetMinutesToUnlockLevel(lvl.ID));                      
                }
                anyWasNotCompleted = lvl.IsCompleted;
            }
            return DateTime.UtcNow;

        }
    }

    public DateTime UpdatedTime {
        get {
            return updatedTime;
        }
        private set {            
            updatedTime = value;
            // Every assignment is saved in round-trip format.
            PlayerPrefs.SetString("User.Player.TimeEpisodeUpdated.Time", updatedTime.ToString("o"));
        }
    }



    public void NotifyLevelCompleted(Level l) {
        // Only the first win of a level resets the clock, so replaying a level does not delay the
        // next unlock.
        if (l.Data.Wins==1) {
            UpdatedTime = DateTime.UtcNow;
        }
    }

    public void NotifyLevelUnlocked(Level l) {
        Owner.NotifyTimeLevelUnlocked(l);
    }

	/// <summary>
	/// Unlocks at most one level per call. The newly unlocked level must then be completed before
	/// the next one can unlock.
	/// </summary>
	public void Update(){
        var anyWasNotCompleted = true;
        for (int i = 0; i < Levels.Count; i++) {
            if (!anyWasNotCompleted)
                return;
            var lvl = Levels[i];
            if (!lvl.IsUnlocked) {
                if (DateTime.UtcNow.Subtract(UpdatedTime).TotalMinutes > Config.GetMinutesToUnlockLevel(lvl.ID)) {
                    lvl.Unlock();
                    return;
                }
            }
            anyWasNotCompleted = lvl.IsCompleted;
        }
    }

    DateTime updatedTime;
}

[Serializable]
public class TimeEpisodeConfig {
    public List<TimeEpisodeLevel> levels;

    /// <summary>
    /// An unknown id returns int.MaxValue minutes, so that level practically never unlocks by time.
    /// </summary>
    public int GetMinutesToUnlockLevel(string levelID) {
        foreach (var teLevel in levels) {
            if (teLevel.level.ID == levelID)
                return teLevel.minutesForUnlock;
        }
        return int.MaxValue;
    }

}
