/*
 * Asset describing one level: rules, spawn colors and types, combo rewards, special balls, tasks
 * and likes thresholds. Localized text is looked up by terms built from the asset name, with
 * fallbacks. Helpers derive reward types, special balls by score, and a weighted random spawn
 * color.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class LevelConfig : ScriptableObject {

	public static readonly string smallPhotosDirectory = "SophiesPhotos/Small/";
	public static readonly string largePhotosDirectory = "SophiesPhotos/Large/";
	public static readonly string backgroundsDirectory = "Backgrounds/";

	public BonusDescriptionConfig unlockedBonusDescription;
	public string backGroundId = "Default";
    public LevelType type;

    public int stepsCount;
    public int ballsInCup = 70;

    public LevelLikesInfo levelLikes;

    public List<BallType> prewarmBallTypes;
    public bool randomizePrewarmBalls = true;

    public BallType defaultBallType;
    public BallType stepsBonusBallType;

    public List<BallType> availableBoosters;

    public List<ComboReward> comboRewards;
    public List<SpawnBallColor> spawnBallColors;
    public List<SpecialBall> specialBalls;
    public List<LevelTaskConfig> tasks;
    
    /// <summary>
    /// The asset name is the ID, so renaming the asset changes the saved-data keys and localization
    /// keys for the level.
    /// </summary>
    public string ID
    {
        get { return this.name; }
    }

    public string Title
    {
        get
        {
            string translation = string.Empty;
            string termTitleKey = string.Format("{0}_Title", this.ID);
            if (I2.Loc.LocalizationManager.TryGetTermTranslation(termTitleKey, out translation))
            {
                return translation;
            }
            else
            {
                return this.name;
            }
        }
    }

    public string Comments
    {
        get
        {
            string translation = string.Empty;
            string termTitleKey = string.Format("{0}_Comments", this.ID);
            if (I2.Loc.LocalizationManager.TryGetTermTranslation(termTitleKey, out translation))
            {
                return translation;
            }
            else
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// A level with tasks is described by its tasks. Otherwise the description is the likes target
    /// followed by the step limit.
    /// </summary>
    public string Descriprion
    {
        get
        {
            if (this.tasks.Count > 0)
            {
                return TasksDescription;
            }

            string translation = string.Empty;
            string termStepsKey = type == LevelType.Taps ? "InTapsStep" : "InSecondsStep";
            if (!I2.Loc.LocalizationManager.TryGetTermTranslation(termStepsKey, out translation))
            {
                translation = string.Empty;
            }

            // Example: a translation of "in {0} taps" with stepsCount 20 gives "Get 100 likes in
            // 20 taps" using the default likes text. A missing term leaves the likes text followed
            // by a trailing space.
            return LikesTargetDescription + " " + string.Format(translation, this.stepsCount);
        }
    }

    public string LikesTargetDescription
    {
        get
        {
            string translation = string.Empty;
            string termLikesTargetKey = "LevelTargetLikes";
            string def = "Get {0} likes";
            if (!I2.Loc.LocalizationManager.TryGetTermTranslation(termLikesTargetKey, out translation))
            {
                translation = def;
            }
            // The target shown is always the bronze score.
            return string.Format(translation, this.levelLikes.bronzeLikeScore);
        }
    }

    public string TasksDescription
    {
        get
        {
            string translation = string.Empty;
            if (this.tasks.Count > 0)
            {
                string termLikesTargetKey = "LevelTargetTasks";
                string def = "Collect all orders";
                if (!I2.Loc.LocalizationManager.TryGetTermTranslation(termLikesTargetKey, out translation))
                {
                    translation = def;
                }
            }
            return translation;
        }
    }

    public string SmallImagePath
    {
        get
        {
			return smallPhotosDirectory + this.ID;
        }
    }

    public string LargeImagePath
    {
        get
        {
			return largePhotosDirectory + this.ID;
        }
    }

	public string BackgroundPath
    {
        get
        {
			return backgroundsDirectory + this.backGroundId;
        }
    }

	/// <summary>
	/// Each reward that qualifies replaces the pick while the recorded threshold is below
	/// activatedBalls. With rewards {3, A} and {5, B} and 6 balls, A is picked first and B replaces
	/// it, so the call returns true with B. In ascending list order, this gives the largest
	/// threshold not above activatedBalls. With no qualifying reward it returns false and Default.
	/// </summary>
	public bool GetRewardBallType(int activatedBalls, out BallType balltype) {
        balltype = BallType.Default;
        bool found = false;
        int maxBallsCount = 0;
        foreach (var reward in comboRewards) {
            if (maxBallsCount < activatedBalls && activatedBalls >= reward.ballsInCombo) {
                maxBallsCount = reward.ballsInCombo;
                balltype = reward.ballType;
                found = true;
            }
        }
        return found;
    }

    /// <summary>
    /// Returns the special balls earned while the score went from lastScore to score. Each ball is
    /// repeated once per new step.
    /// </summary>
    public List<SpecialBall> GetSpecialBalls(int score, int lastScore) { 
        List<SpecialBall> result = new List<SpecialBall>();
        foreach (var sball in specialBalls) {
            int diap = sball.count;
            if (sball.count > 1) {
                // Score step between spawns. For minScore 100, maxScore 300 and count 3, the step
                // is ceil(200 / 2) = 100.
                diap = Mathf.CeilToInt((sball.maxScore - sball.minScore) / (float)(sball.count - 1));    
            }

            int lastCount = Mathf.CeilToInt(Mathf.Clamp(lastScore - sball.minScore, 0, int.MaxValue) / (float)diap);
            lastCount = Mathf.Clamp(lastCount, 0, lastCount);

            // Continuing the example with lastScore 150 and score 320: lastCount = ceil(50 / 100)
            // = 1 and currentCount = ceil(220 / 100) = 3, so two balls are added. currentCount is
            // capped at count.
            int currentCount = Mathf.CeilToInt(Mathf.Clamp(score - sball.minScore, 0, int.MaxValue) / (float)diap);
            currentCount = Mathf.Clamp(currentCount, 0, sball.count);

            for (int i = 0; i < currentCount - lastCount; i++)
            {
                result.Add(sball);
            }
        }
        return result;
    }

    /// <summary>
    /// Picks a color by weight. Brown comes back only when no color has weight.
    /// </summary>
    public BallColor RandomColor
    {
        get
        {
            int maxWeight = 0;
            foreach (SpawnBallColor sbc in spawnBallColors)
            {
                maxWeight += sbc.weight;
            }

            // Random.Range on ints excludes maxWeight, so the roll falls in exactly one color's
            // weight band. With weights 100 and 50, a roll of 120 passes the first color with 20
            // left and returns the second.
            int random = UnityEngine.Random.Range(0, maxWeight);
            foreach (SpawnBallColor sbc in spawnBallColors)
            {
                if ((random - sbc.weight) >= 0)
                {
                    random -= sbc.weight;
                }
                else
                {
                    return sbc.color;
                }
            }

            return BallColor.Brown;
        }
    }
}

/// <summary>
/// Spawn color with a weight relative to the other entries; see RandomColor.
/// </summary>
[Serializable]
public class SpawnBallColor
{
    public BallColor color;
    public int weight = 100;
}

/// <summary>
/// Describes up to count balls of one type, spread evenly over the minScore to maxScore range; see
/// GetSpecialBalls.
/// </summary>
[Serializable]
public class SpecialBall
{
    public BallType ballType;
    public int minScore;
    public int maxScore;
    public BallColor color = BallColor.AnyColor;
    public int count = 1;
}

/// <summary>
/// Threshold entry for GetRewardBallType.
/// </summary>
[Serializable]
public class ComboReward {
    public int ballsInCombo;
    public BallType ballType;
}

/// <summary>
/// Score thresholds for 1, 2 and 3 likes, and the followers awarded at each rating.
/// </summary>
[Serializable]
public class LevelLikesInfo
{
    public int bronzeLikeScore = 100;
    public int bronzeLikeFollowers = 1;
    public int silverLikeScore = 200;
    public int silverLikeFollowers = 2;
    public int goldLikeScore = 300;
    public int goldLikeFollowers = 3;

    /// <summary>
    /// Comparisons are strict, so a highscore of exactly 200 still targets silver (200). Above
    /// gold, the target is the player's own highscore.
    /// </summary>
    public int GetTarget(int highscore) {
        if (highscore > goldLikeScore) {
            return highscore;
        }
        if (highscore > silverLikeScore) {
            return goldLikeScore;
        }
        if (highscore > bronzeLikeScore) {
            return silverLikeScore;
        }
        return bronzeLikeScore;
    }

    /// <summary>
    /// Gives rating progress as a continuous value from 0 to 3. Example: 250 is rated 2, so the
    /// result is 2 + 50 / 100 = 2.5.
    /// </summary>
    public float GetRaitingProgress(int highscore) {
        int stars = GetRaiting(highscore);
        switch (stars)
        {
            case 0:
                return Mathf.Clamp01(highscore / (float)bronzeLikeScore);

            case 1:
                return 1 + Mathf.Clamp01((highscore - bronzeLikeScore) / (float)(silverLikeScore - bronzeLikeScore));

            case 2:
                return 2 + Mathf.Clamp01((highscore - silverLikeScore) / (float)(goldLikeScore - silverLikeScore));

            default:
                return 3;
        }
    }

    /// <summary>
    /// Thresholds are inclusive: 100 gives 1 star and 99 gives 0.
    /// </summary>
    public int GetRaiting(int highscore)
    {
        if (highscore < bronzeLikeScore)
        {
            return 0;
        }
        else if (highscore >= bronzeLikeScore && highscore < silverLikeScore)
        {
            return 1;
        }
        else if (highscore >= silverLikeScore && highscore < goldLikeScore)
        {
            return 2;
        }
        return 3;
    }

    /// <summary>
    /// Awards only the difference between ratings. Going from 1 star to 3 stars with the default
    /// values awards 3 - 1 = 2, and the result is never negative.
    /// </summary>
    public int GetFollowersAward(int rating, int prevRating) {
        int prevLike = GetFollowersByRating(prevRating);
        int newLike = GetFollowersByRating(rating);
        return Mathf.Clamp(newLike - prevLike, 0, int.MaxValue);
    }

    private int GetFollowersByRating(int rating) {
        return rating == 3 ? goldLikeFollowers : rating == 2 ? silverLikeFollowers : rating == 1 ? bronzeLikeFollowers : 0;
    }
}
