/*
 * Tracks the player's progress through episodes of levels and reports changes through two
 * callbacks. GameScenario builds one Episode per configured episode, and each Episode builds its
 * Levels. Levels report unlocks and first completions to their Episode, which forwards them to
 * GameScenario, which raises levelStateUpdated or episodeStateUpdated.
 * GameScenario.Update(followers) drives the progression: it makes episodes available in order once
 * the previous one is completed, opens them when there are enough followers, and lets each episode
 * unlock the level after a completed one. Level state lives in saved player data, so episode
 * states are derived from it rather than stored.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Groups the levels of one episode; only IsAvailable and IsOpened are stored here, while unlocked
/// and completed are derived from the levels on each read.
/// </summary>
public class Episode : ILevelOwner {

    private Episode() {
    }

    public Episode(EpisodeConfig config, GameScenario scenario)
    {
        Owner = scenario;
        Config = config;
        Levels = new List<Level>();
        // Levels keep config order, and that order defines progression: Unlock starts with
        // Levels[0] and Update unlocks the level after a completed one.
        foreach (var levelConfig in Config.levels) {
            Level level = new Level(levelConfig, this);
            Levels.Add(level);
        }
    }

    public GameScenario Owner { get; private set; }
    public EpisodeConfig Config { get; private set; }
    public List<Level> Levels { get; private set; }
    /// <summary>
    /// States are checked from furthest along downward, so an episode whose levels are all won
    /// reports Completed even if IsOpened was never set. Example: opened, first level unlocked,
    /// nothing won gives Unlocked.
    /// </summary>
    public EpisodeState State {
        get {
            if (IsCompleted) {
                return EpisodeState.Completed;
            }
            if (IsUnlocked) {
                return EpisodeState.Unlocked;
            }
            if (IsOpened)
            {
                return EpisodeState.Opened;
            }
            if (IsAvailable) {
                return EpisodeState.Available;
            }
            return EpisodeState.Locked;
        }
    }
    public bool IsAvailable { get; private set; }
    public bool IsOpened { get; private set; }
    public bool IsUnlocked {
        get{
            foreach (var level in Levels) {
                if (level.IsUnlocked) {
                    return true;
                }
            }
            return false;
        }
    }
    /// <summary>
    /// Also true for an episode with no levels, because the loop finds nothing uncompleted.
    /// </summary>
    public bool IsCompleted {
        get{
            foreach (var level in Levels) {
                if (!level.IsCompleted) {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Reached through ILevelOwner when Level.SetResult sees a level become completed.
    /// </summary>
    public void NotifyLevelCompleted(Level l)
    {
        Owner.NotifyScenarioLevelCompleted(l);

        // Wins == 1 ties the episode notification to a level's first win.
        if (IsCompleted && l.Data.Wins == 1)
        {
            Owner.NotifyEpisodeChanged(this);
        }
    }

    public void NotifyLevelUnlocked(Level l)
    {
        Owner.NotifyScenarioLevelUnlocked(l);
    }

    /// <summary>
    /// Once any level is unlocked, unlocks every level that follows a completed one.
    /// </summary>
    public void Update()
    {
        if (IsUnlocked)
        {
            bool lastLevelCompleted = false;
            // Walks from the last level down, and the flag stays true once set. Example with 3
            // levels and only Levels[0] won: i = 2 checks Levels[1], not won, so nothing happens;
            // i = 1 checks Levels[0], won, so Levels[1] is unlocked. Level.Unlock ignores levels
            // that are already unlocked.
            for (int i = Levels.Count - 1; i > 0; i--)
            {
                lastLevelCompleted = lastLevelCompleted || Levels[i - 1].IsCompleted;
                if (lastLevelCompleted)
                {
                    Levels[i].Unlock();
                }
            }
        }
    }

    /// <summary>
    /// Moves Available to Opened once followersCount reaches Config.followersToUnlock. With 50
    /// required, 49 leaves the episode Available and 50 opens it. Returns IsOpened, so an episode
    /// that is already open returns true without notifying again.
    /// </summary>
    public bool TryOpen(int followersCount)
    {
        if (State == EpisodeState.Available && followersCount >= Config.followersToUnlock) {
            IsOpened = true;
            Owner.NotifyEpisodeChanged(this);
        }
        return IsOpened;
    }

    /// <summary>
    /// Requires IsOpened. Unlocking the first level moves the episode to the Unlocked state, so a
    /// second call does nothing.
    /// </summary>
    public void Unlock()
    {
        if (IsOpened && !IsUnlocked) {
            Levels[0].Unlock();
            Owner.NotifyEpisodeChanged(this);
        }
    }

    /// <summary>
    /// Sets IsOpened without the Available or follower checks and without raising
    /// episodeStateUpdated.
    /// </summary>
    public void ForceOpen()
    {
        IsOpened = true;
    }

    /// <summary>
    /// Only a Locked episode becomes Available, so the repeated calls from GameScenario.Update
    /// notify only once.
    /// </summary>
    public void SetAvailable()
    {
        if (State == EpisodeState.Locked) {
            IsAvailable = true;
            Owner.NotifyEpisodeChanged(this);
        }
    }
}

/// <summary>
/// Serialized per-episode settings. The text properties look up localized terms keyed by episodeID
/// and fall back to a default.
/// </summary>
[Serializable]
public class EpisodeConfig
{
    public int followersToUnlock;
    public int episodeID;
    public string availableDescription;
    public string lockedDescription;
    public Sprite icon;
    public List<LevelConfig> levels;

    public string Title
    {
        get
        {
            string translation = string.Empty;
            // For episodeID 2 the term key is Episode2_Title, and the fallback is "Episode 2".
            string termTitleKey = string.Format("Episode{0}_Title", episodeID);
            if (I2.Loc.LocalizationManager.TryGetTermTranslation(termTitleKey, out translation))
            {
                return translation;
            }
            else
            {
                return string.Format("Episode {0}", episodeID);
            }
        }
    }
    public string AvailableDescription
    {
        get
        {
            string translation = string.Empty;
            string termLikesTargetKey = string.Format("Episode{0}_AvailableDescription", episodeID);
            if (I2.Loc.LocalizationManager.TryGetTermTranslation(termLikesTargetKey, out translation))
            {
                return translation;
            }
            else
            {
                // Without a translation, the serialized text is used as is.
                return availableDescription;
            }
        }
    }
    public string LockedDescription
    {
        get
        {
            string translation = string.Empty;
            string termLikesTargetKey = string.Format("Episode{0}_LockedDescription", episodeID);
            if (I2.Loc.LocalizationManager.TryGetTermTranslation(termLikesTargetKey, out translation))
            {
                return translation;
            }
            else
            {
                return lockedDescription;
            }
        }
    }
}

public class GameScenario {

    /// <summary>
    /// Receives the scenario and the episode whose state changed.
    /// </summary>
    public Action<GameScenario, Episode> episodeStateUpdated;
    /// <summary>
    /// Raised on level unlocks and first completions. The Episode argument is null when the level's
    /// owner is not an Episode.
    /// </summary>
    public Action<GameScenario, Episode, Level> levelStateUpdated;

    /// <summary>
    /// Cache behind ScenarioLevels.
    /// </summary>
    private List<Level> scenarioLevels;

    public List<Episode> Episodes { get; private set; }
    public TimeEpisode TimeEpisode { get; private set; }

    readonly GameScenarioConfig config;

    /// <summary>
    /// Builds episodes in config order, then loads the time episode from saved preferences.
    /// </summary>
    public GameScenario(GameScenarioConfig config, int followers)
    {
        this.config = config;
        this.Episodes = new List<Episode>();
        foreach (var epConfig in this.config.episodes)
        {
            Episode episode = new Episode(epConfig, this);
            this.Episodes.Add(episode);
        }
        this.TimeEpisode = TimeEpisode.LoadFromPrefs(config.timeEpisode, this);
    }

    internal void NotifyEpisodeChanged(Episode episode)
    {
        if (this.episodeStateUpdated != null) {
            episodeStateUpdated.Invoke(this, episode);
        }
    }

    internal void NotifyScenarioLevelUnlocked(Level l)
    {
        Debug.Log("level unlocked");
        if (this.levelStateUpdated != null)
        {
            levelStateUpdated.Invoke(this, l.Owner as Episode, l);
        }
    }
    /// <summary>
    /// Public entry with the same effect as NotifyScenarioLevelUnlocked.
    /// </summary>
    public void NotifyTimeLevelUnlocked(Level l)
    {
        Debug.Log("level unlocked");
        if (this.levelStateUpdated != null)
        {
            levelStateUpdated.Invoke(this, l.Owner as Episode, l);
        }
    }
    internal void NotifyScenarioLevelCompleted(Level l)
    {
        Debug.Log("level completed");
        if (this.levelStateUpdated != null)
        {
            levelStateUpdated.Invoke(this, l.Owner as Episode, l);
        }
    }

    /// <summary>
    /// Sums the best scores of every unlocked level, in both the episodes and the time episode.
    /// Locked levels have no data and add nothing.
    /// </summary>
    public int TotalLikes
    {
        get
        {
            int totalScore = 0;
            foreach (var level in UnlockedScenarioLevels) {
                totalScore += level.Data.Highscores;
            }
            foreach (var level in TimeEpisode.UnlockedLevels) {
                totalScore += level.Data.Highscores;
            }
            return totalScore;
        }
    }

    /// <summary>
    /// Built on first access from the episodes in order. Episodes is only filled in the
    /// constructor, so the cached list stays in step with it.
    /// </summary>
    public List<Level> ScenarioLevels
    {
        get
        {
            if (scenarioLevels == null)
            {
                scenarioLevels = new List<Level>();
                foreach (var episode in Episodes)
                {
                    scenarioLevels.AddRange(episode.Levels);
                }
            }
            return scenarioLevels;
        }
    }

    public List<Level> UnlockedScenarioLevels
    {
        get
        {
            List<Level> unlockedLevels = new List<Level>();
            foreach (Level l in this.ScenarioLevels)
            {
                if (l.IsUnlocked)
                {
                    unlockedLevels.Add(l);
                }
            }
            return unlockedLevels;
        }
    }

    /// <summary>
    /// Scenario levels come first, in episode order, followed by the time episode's unlocked
    /// levels.
    /// </summary>
    public List<Level> UnlockedLevels
    {
        get
        {
            List<Level> unlockedLevels = new List<Level>();
            foreach (Level l in this.ScenarioLevels)
            {
                if (l.IsUnlocked)
                {
                    unlockedLevels.Add(l);
                }
            }
            unlockedLevels.AddRange(TimeEpisode.UnlockedLevels);
            return unlockedLevels;
        }
    }

    /// <summary>
    /// Picks the unlocked scenario level with the lowest Raiting. On a tie it keeps the earliest
    /// level. Example: ratings 2, 1, 1 give the second level.
    /// </summary>
    public Level ActualLevel {
        get {
            List<Level> list = UnlockedScenarioLevels;
            Level minRaitedLevel = list[0];
            foreach (var level in list) {
                if (level.Data.Raiting < minRaitedLevel.Data.Raiting) {
                    minRaitedLevel = level;
                }
            }
            // A lowest rating of 3 means every unlocked level has 3 stars, so a random one is
            // chosen. Random.Range on ints excludes the upper bound, giving an index from 0 to
            // Count - 1.
            if (minRaitedLevel.Data.Raiting == 3) {
                minRaitedLevel = list[UnityEngine.Random.Range(0, list.Count)];
            }

            return minRaitedLevel;
        }
    }

    /// <summary>
    /// Returns null when no scenario level has that ID; time episode levels are not searched.
    /// </summary>
    public Level GetLevelById(string id)
    {
        return ScenarioLevels.Find((l) => { return l.ID == id; });
    }

    public Episode GetEpisode(Level level)
    {
        foreach (var episode in Episodes)
        {
            if (episode.Levels.Contains(level))
            {
                return episode;
            }
        }
        return null;
    }

    /// <summary>
    /// First episode in config order that is in the Available state, or null.
    /// </summary>
    public Episode AvailableEpisode {
        get {
            foreach (var episode in Episodes)
            {
                if (episode.State == EpisodeState.Available) {
                    return episode;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// First episode in config order that is in the Opened state, or null.
    /// </summary>
    public Episode OpenedEpisode {
        get {
            foreach (var episode in Episodes)
            {
                if (episode.State == EpisodeState.Opened) {
                    return episode;
                }
            }
            return null;
        }
    }

    public int CompletedScenarioLevelsCount
    {
        get
        {
            int count = 0;
            foreach (var level in ScenarioLevels) {
                if (level.IsCompleted) {
                    count++;
                }
            }
            return count;
        }
    }

    /// <summary>
    /// Call order within each episode is SetAvailable, then TryOpen, then Update, so an episode can
    /// go from Locked to Opened in a single call.
    /// </summary>
    public void Update(int followers)
    {
        // The first episode has no predecessor, so it is always offered and is opened by followers
        // alone.
        Episodes[0].SetAvailable();
        Episodes[0].TryOpen(followers);
        Episodes[0].Update();
        for (int i = 1; i < Episodes.Count; i++)
        {
            // An episode becomes available only after the one before it is completed. With
            // episodes A, B and C and only A completed, B can open but C stays Locked.
            if (Episodes[i - 1].IsCompleted) {
                Episodes[i].SetAvailable();
            }

            if (Episodes[i].IsAvailable) {
                Episodes[i].TryOpen(followers);
            }
            Episodes[i].Update();
        }
    }
}
