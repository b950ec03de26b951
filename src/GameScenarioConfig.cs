/*
 * Holds the scenario's episode configs and the time episode config as an asset, and finds a level
 * config by ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameScenarioConfig : ScriptableObject {
    public List<EpisodeConfig> episodes;
    public TimeEpisodeConfig timeEpisode;

    /// <summary>
    /// Searches the episodes in list order and returns the first match, or null. The time episode's
    /// levels are not searched.
    /// </summary>
    public LevelConfig GetMissionConfig(string id) {
        foreach (var episodeConfig in episodes) {
            int index = episodeConfig.levels.FindIndex((mc) => { return mc.ID == id; });
            if (index >= 0) { 
                return episodeConfig.levels[index];
            }
        }
        return null;
    }
}
