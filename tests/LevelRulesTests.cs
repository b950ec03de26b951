/*
 * Unit-tests level rules on configs built in code: like thresholds, combo rewards, special ball
 * spawning, game progress and task counting. xUnit makes a new instance for each test, so the
 * constructor's Support.Fresh runs before every one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelRulesTests
{
    public LevelRulesTests() { Support.Fresh(); }

    /// <summary>
    /// A config made in code goes through no JSON reading, so its lists are set here rather than
    /// left null.
    /// </summary>
    static LevelConfig Config(LevelType type = LevelType.Taps, int steps = 2, params LevelTaskConfig[] tasks)
    {
        var c = ScriptableObject.CreateInstance<LevelConfig>();
        c.type = type;
        c.stepsCount = steps;
        c.levelLikes = new LevelLikesInfo();
        c.tasks = new List<LevelTaskConfig>(tasks);
        c.comboRewards = new List<ComboReward>();
        c.specialBalls = new List<SpecialBall>();
        return c;
    }

    static Ball Ball(BallColor color, BallType type = BallType.Default)
    {
        var ball = Support.Ball<Ball>(color, 0);
        ball.ballType = type;
        return ball;
    }

    [Fact]
    public void Likes_target_rating_progress_and_followers_follow_the_thresholds()
    {
        var likes = new LevelLikesInfo();

        // Default thresholds read as 100, 200 and 300. The target is the first threshold at or
        // above the score (150 → 200, 200 → 200); past the last one, the target is the score
        // itself (301 → 301).
        Assert.Equal(new[] { 100, 100, 200, 200, 300, 300, 301 }, new[] { 0, 100, 150, 200, 250, 300, 301 }.Select(likes.GetTarget));
        // Rating counts the thresholds reached: 199 → 1, 200 → 2, 300 → 3.
        Assert.Equal(new[] { 0, 1, 1, 2, 2, 3 }, new[] { 99, 100, 199, 200, 299, 300 }.Select(likes.GetRaiting));
        // Progress is fractional between thresholds (150 → 1.5) and stops at 3 (400 → 3).
        Assert.Equal(new[] { 0.5f, 1f, 1.5f, 2.5f, 3f }, new[] { 50, 100, 150, 250, 400 }.Select(likes.GetRaitingProgress));
        // The award fits the first rating minus the second, floored at 0: (3, 1) → 2, (1, 0) → 1,
        // (1, 3) → 0.
        Assert.Equal(2, likes.GetFollowersAward(3, 1));
        Assert.Equal(1, likes.GetFollowersAward(1, 0));
        Assert.Equal(0, likes.GetFollowersAward(1, 3));
        Assert.Equal(0, likes.GetFollowersAward(2, 2));
    }

    [Fact]
    public void Reward_ball_is_the_last_qualifying_one_until_an_exact_match()
    {
        var config = Config();
        // Listed out of order (3, 5, 4): for 6 every entry qualifies and the last in the list,
        // Rainbow, wins. For 5 the exact match, MegaLike, wins even though Rainbow at 4 comes
        // after it. Below every entry the call returns false and Default.
        config.comboRewards = new List<ComboReward>
        {
            new ComboReward { ballsInCombo = 3, ballType = BallType.Brush },
            new ComboReward { ballsInCombo = 5, ballType = BallType.MegaLike },
            new ComboReward { ballsInCombo = 4, ballType = BallType.Rainbow },
        };
        BallType type;

        Assert.False(config.GetRewardBallType(2, out type));
        Assert.Equal(BallType.Default, type);
        Assert.True(config.GetRewardBallType(3, out type));
        Assert.Equal(BallType.Brush, type);
        Assert.True(config.GetRewardBallType(5, out type));
        Assert.Equal(BallType.MegaLike, type);
        Assert.True(config.GetRewardBallType(6, out type));
        Assert.Equal(BallType.Rainbow, type);
    }

    [Fact]
    public void Special_balls_come_one_per_threshold_crossed_and_never_more_than_count()
    {
        var config = Config();
        var gift = new SpecialBall { ballType = BallType.Gift, minScore = 100, maxScore = 300, count = 3 };
        config.specialBalls.Add(gift);

        // The cases fit thresholds at 100, 200 and 300, each counting when the old score is at or
        // below it and the new score is above it. So 50 → 250 crosses two, 0 → 100 crosses none,
        // and 250 → 1000 crosses only 300.
        Assert.Equal(2, config.GetSpecialBalls(250, 50).Count);
        Assert.Single(config.GetSpecialBalls(101, 0));
        Assert.Empty(config.GetSpecialBalls(100, 0));
        Assert.Empty(config.GetSpecialBalls(290, 250));
        Assert.Single(config.GetSpecialBalls(1000, 250));
        Assert.Equal(3, config.GetSpecialBalls(1000, 0).Count);
        Assert.Empty(config.GetSpecialBalls(2000, 1000));
        Assert.Same(gift, config.GetSpecialBalls(150, 0)[0]);
    }

    [Fact]
    public void Progress_plays_until_the_steps_run_out_or_tasks_and_rating_are_done()
    {
        var plain = new GameProgress(Config());
        var ratings = new List<int>();
        plain.onRatingChanged += ratings.Add;
        // 100 likes reach rating 1, firing onRatingChanged once and completing the level, yet a
        // taps level keeps playing while steps remain.
        plain.AddScore(100);
        Assert.Equal(new[] { 1 }, ratings);
        Assert.True(plain.IsCompleted && plain.IsPlaying);
        plain.NextStep();
        plain.NextStep();
        // Three NextStep calls on two steps leave Steps at 0, not -1.
        plain.NextStep();
        Assert.Equal(0, plain.Steps);
        Assert.False(plain.IsPlaying);
        // PlayOn gives 0 → 5 steps here, and 30 → 40 on the seconds level below.
        plain.PlayOn();
        Assert.Equal(5, plain.Steps);
        Assert.True(plain.IsPlaying);

        var tasked = new GameProgress(Config(LevelType.Seconds, 30, new LevelTaskConfig { checkColor = true, ballColor = BallColor.Red, targetCount = 1 }));
        // The red ball meets the only task, but at rating 0 the level is not completed. Once 100
        // likes bring rating 1 it is, and a seconds level then stops playing.
        tasked.UpdateTasks(Ball(BallColor.Red));
        Assert.False(tasked.IsCompleted);
        Assert.True(tasked.IsPlaying);
        tasked.AddScore(100);
        Assert.True(tasked.IsCompleted);
        Assert.False(tasked.IsPlaying);
        tasked.PlayOn();
        Assert.Equal(40, tasked.Steps);
    }

    [Fact]
    public void Tasks_count_balls_passing_every_enabled_check()
    {
        var byColour = new LevelTask(new LevelTaskConfig { checkColor = true, ballColor = BallColor.Red, targetCount = 2 });
        var byType = new LevelTask(new LevelTaskConfig { checkType = true, ballType = BallType.Brush, targetCount = 2 });
        var both = new LevelTask(new LevelTaskConfig { checkColor = true, ballColor = BallColor.Red, checkType = true, ballType = BallType.Brush, targetCount = 2 });
        var any = new LevelTask(new LevelTaskConfig { targetCount = 2 });
        var tasks = new[] { byColour, byType, both, any };

        // The balls are red, green Brush, red Brush and red. Colour red matches three, yet
        // CountLeft stays 0, not -1. Type Brush matches two, red with Brush together matches only
        // one, and the task with no checks counts all four.
        foreach (var ball in new[] { Ball(BallColor.Red), Ball(BallColor.Green, BallType.Brush), Ball(BallColor.Red, BallType.Brush), Ball(BallColor.Red) })
            foreach (var task in tasks) task.UpdateTask(ball);

        Assert.Equal(new[] { 0, 0, 1, 0 }, tasks.Select(t => t.CountLeft));
        Assert.Equal(new[] { true, true, false, true }, tasks.Select(t => t.IsCompleted));
        Assert.True(new LevelTask(new LevelTaskConfig()).IsCompleted);
    }
}
