/*
 * Leaderboard reporting to Google Play Games services. GameService is a singleton created lazily;
 * on first use it loads a LeaderboardList asset from Resources and, when signed in, submits each
 * leaderboard's score computed from the player. Leaderboard assets compute that score: one sums
 * the completed level highscores of a single episode, and the other reports the scenario's total
 * likes.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameService {
    public const string leaderboardListAssetName = "Leaderboards";

    static GameService instance;
    public static GameService Instance {
        get {
            if (instance == null) {
                instance = new GameService();
            }
            return instance;
        }
    }

    LeaderboardList leaderboardList;
    LeaderboardList LeaderboardList {
        get {
            if(leaderboardList == null) {
                // Needs an asset named "Leaderboards" in a Resources folder. If it is missing, the
                // field stays null and the load is tried again on every access.
                leaderboardList = Resources.Load<LeaderboardList>(leaderboardListAssetName);
            }
            return leaderboardList;
        }
    }

    public bool IsAuthenticated {
        get {
            return Prime31.PlayGameServices.isSignedIn();
        }
    }

    public void Authenticate() {
        Prime31.PlayGameServices.authenticate();
    }

    public void ReportLeaderboards(Player player) {
        // When the player is not signed in, nothing is queued; scores are only sent on a later
        // call made while signed in.
        if (IsAuthenticated) {
            foreach (var lb in LeaderboardList.leaderboards) {
                Prime31.PlayGameServices.submitScore(lb.gpgsID, lb.GetHighscore(player),string.Empty);
            }
        }
    }

    public System.Action<GameService> onAuthenticated;

    public void OpenLeaderboards() {
        Prime31.PlayGameServices.showLeaderboards();
    }

    public void OpenAchievements() {
        Prime31.PlayGameServices.showAchievements();
    }
}

public class EpisodeLeaderboard : Leaderboard {

    public int episodeId;

    public override int GetHighscore(Player player) {
        int score = 0;
        // episodeId indexes Episodes directly, so it must be in range. Example: completed levels
        // with highscores 10, 20 and 5 give 35, and levels not yet completed add nothing.
        foreach (var lvl in player.GameScenario.Episodes[episodeId].Levels) {
            if (lvl.IsCompleted) {
                score += lvl.Data.Highscores;
            }        
        }
        return score;
    }

}
public class TotalLeaderboard : Leaderboard {

    public override int GetHighscore(Player player) {
        // Reports the scenario's total likes unchanged.
        return player.GameScenario.TotalLikes;
    }
}


public abstract class Leaderboard : ScriptableObject {
    public string gameCenterID;
    public string gpgsID;

    public abstract int GetHighscore(Player player);
}



public class LeaderboardList : ScriptableObject {
    public List<Leaderboard> leaderboards;
}
