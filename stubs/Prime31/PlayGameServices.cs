// Stand-in for Prime31's Play Game Services plugin (sign-in service): signs in at once, keeps best scores, records UI requests.
using System.Collections.Generic;

namespace Prime31
{
    public static class PlayGameServices
    {
        static bool signedIn;
        static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        /// <summary>Best score submitted per leaderboard id. For tests.</summary>
        public static IReadOnlyDictionary<string, long> Scores { get { return scores; } }
        public static int LeaderboardsShownCount { get; private set; }
        public static int AchievementsShownCount { get; private set; }

        public static void authenticate() { signedIn = true; }
        public static bool isSignedIn() { return signedIn; }

        public static void submitScore(string leaderboardId, long score, string tag)
        {
            if (leaderboardId == null) return;
            long best;
            if (!scores.TryGetValue(leaderboardId, out best) || score > best)
                scores[leaderboardId] = score;
        }

        public static void showLeaderboards() { LeaderboardsShownCount++; }
        public static void showAchievements() { AchievementsShownCount++; }

        /// <summary>For tests: signed out, nothing recorded.</summary>
        public static void Reset()
        {
            signedIn = false;
            scores.Clear();
            LeaderboardsShownCount = 0;
            AchievementsShownCount = 0;
        }
    }
}
