/*
 * One-time migration of the older save format, stored as a JSON string under the PlayerData pref.
 * It adds the stored followers to the inventory. Then, for each mission entry with at least one
 * attempt, it maps the mission id to a level id and writes highscore, rating, attempts and wins
 * into that level, saving each level. Finally it updates the scenario with the follower count and
 * deletes the key, so the migration runs only once.
 */
using MiniJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Legacy :MonoBehaviour {

    public static void UpdatePlayerData(Player player) {
        if (PlayerPrefs.HasKey("PlayerData")) {
            var playerDataJson = PlayerPrefs.GetString("PlayerData");
            if (!string.IsNullOrEmpty(playerDataJson)) {
                var playerDataDict = Json.Deserialize(playerDataJson) as Dictionary<string, object>;
                // Assumes the JSON parsed to an object containing a followers entry. If it did
                // not, this line throws before the key is removed.
                player.Inventory.Followers.Add(Convert.ToInt32(playerDataDict["followers"]));

                // The key spelling "misisonsData" must match the stored data exactly, or no
                // missions are migrated.
                if (playerDataDict.ContainsKey("misisonsData")) {

                    var missionsData = playerDataDict["misisonsData"] as List<object>;
                    foreach (var missionData in missionsData) {
                        // Each mission entry is itself a JSON string, so it is parsed a second
                        // time here.
                        var missionDataDict = Json.Deserialize((string)missionData) as Dictionary<string, object>;
                        string missionId = (string)missionDataDict["missionId"];
                        int missionHighScore = Convert.ToInt32(missionDataDict["highscore"]);
                        List<int> missionAttempts = new List<int>();


                        var attempts = missionDataDict["attempts"] as List<object>;
                        if (attempts != null) {
                            foreach (var attempt in attempts) {
                                missionAttempts.Add(Convert.ToInt32(attempt));
                            }
                        }

                        int wins = 0;

                        foreach (var attempt in missionAttempts) {

                            // An attempt counts as a win when its value is above zero. Example:
                            // attempts [0, 120, 45] give 2 wins and 3 attempts.
                            wins += attempt > 0 ? 1 : 0;
                        }

                        if (missionAttempts.Count > 0) {
                            // Example: "Mission_5" becomes "Level05", which is then looked up in
                            // the scenario. A level that is not found is skipped.
                            string levelId = missionId.Replace("Mission_", "Level0");
                            var lData = player.GameScenario.GetLevelById(levelId);
                            if (lData != null) {
                                int likes = lData.Config.levelLikes.GetRaiting(missionHighScore);
                                // The level is unlocked before its data is written, and each level
                                // saves its own data.
                                lData.Unlock();
                                lData.Data.Highscores = missionHighScore;
                                lData.Data.Raiting = likes;
                                lData.Data.Attempts = missionAttempts.Count;
                                lData.Data.Wins = wins;
                                lData.Data.SaveToPrefs();
                            }
                        }
                    }
                }

            }
            // This also runs when the stored string was empty, so the key is still cleared in that
            // case.
            player.GameScenario.Update(player.Inventory.Followers.Count);
            PlayerPrefs.DeleteKey("PlayerData");
        }
    }
}
