/*
 * Answers whether a ball type or color can show up in play, judged from the configs of the levels
 * the player has unlocked. IsBallTypeAvailableInLevel is the shared test for types. The other
 * methods apply their tests across GameScenario.UnlockedLevels, which includes the time episode's
 * levels.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameScenarioUtils {

    /// <summary>
    /// True only when the type appears in this level and in no other unlocked level, which makes
    /// the type new to this level. The level itself does not need to be unlocked.
    /// </summary>
    public static bool IsBallTypeAvailableAndNewForLevel(BallType ballType, Level level, GameScenario gameScenario) {
        bool isAvailableForLevel = IsBallTypeAvailableInLevel(ballType, level, gameScenario);
        if (isAvailableForLevel)
        {
            List<Level> unlockedLevels = gameScenario.UnlockedLevels;
            foreach (Level l in unlockedLevels)
            {
                if (l != level && IsBallTypeAvailableInLevel(ballType, l, gameScenario))
                {
                    return false;
                }
            }
        }

        return isAvailableForLevel;
    }

    /// <summary>
    /// True if any unlocked level names the type anywhere in its config.
    /// </summary>
    public static bool IsBallTypeAvailable(BallType ballType, GameScenario gameScenario)
    {
        List<Level> unlockedLevels = gameScenario.UnlockedLevels;
        foreach (Level l in unlockedLevels)
        {
            if (IsBallTypeAvailableInLevel(ballType, l, gameScenario)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A color counts if an unlocked level spawns it or has a task that checks for it.
    /// </summary>
    public static bool IsBallColorAvailable(BallColor ballColor, GameScenario gameScenario)
    {
        List<Level> unlockedLevels = gameScenario.UnlockedLevels;
        foreach (Level l in unlockedLevels)
        {
            foreach (var cfg in l.Config.spawnBallColors) {
                if (cfg.color == ballColor) {
                    return true;
                }
            }
            foreach (var cfg in l.Config.tasks) {
                if ((cfg.ballColor == ballColor) && cfg.checkColor) {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// A type counts if any of these config sources names it: combo rewards, type-checking tasks,
    /// prewarm balls, boosters, special balls, the steps bonus type or the default type.
    /// </summary>
    public static bool IsBallTypeAvailableInLevel(BallType ballType, Level level, GameScenario gameScenario)
    {
        foreach (ComboReward reward in level.Config.comboRewards)
        {
            if (reward.ballType == ballType)
            {
                return true;
            }
        }

        foreach (LevelTaskConfig ltc in level.Config.tasks)
        {
            if (ltc.ballType == ballType && ltc.checkType)
            {
                return true;
            }
        }

        foreach (var b in level.Config.prewarmBallTypes) {
            if (b == ballType) {
                return true;
            }
        }

        foreach (var b in level.Config.availableBoosters) {
            if (b == ballType) {
                return true;
            }
        }

        foreach (var sb in level.Config.specialBalls) {
            if (sb.ballType == ballType) {
                return true;
            }
        }

        if (level.Config.stepsBonusBallType == ballType) {
            return true;
        }

        if (level.Config.defaultBallType == ballType) {
            return true;
        }
        
        return false;
    }
}
