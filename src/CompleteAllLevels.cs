/*
 * Unlocks and completes every level of the player's scenario, once on Start or whenever
 * CompleteLevels is called directly.
 */
using UnityEngine;

public class CompleteAllLevels : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        CompleteLevels();
    }

    public static void CompleteLevels()
    {
        foreach (Level level in User.Player.GameScenario.ScenarioLevels)
        {
            if (!level.IsUnlocked)
                level.Unlock();
            // Levels already completed keep their existing result.
            if (!level.IsCompleted)
                level.SetResult(true, level.Config.levelLikes.bronzeLikeScore, 1);
        }
    }
}
