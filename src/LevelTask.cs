/*
 * Counts balls toward a level task's target. The config chooses whether color, type or both must
 * match.
 */
using UnityEngine;

[System.Serializable]
public class LevelTaskConfig
{
    public bool checkColor;
    public BallColor ballColor;
    public bool checkType;
    public BallType ballType;
    public int targetCount;
}

public class LevelTask
{
    int count = 0;

    public LevelTask(LevelTaskConfig config) {
        this.Config = config;
    }

    public LevelTaskConfig Config { get; private set; }

    public int CountLeft
    {
        get
        {
            // Floored at 0, so balls past the target keep the result from going negative.
            return Mathf.Clamp(this.Config.targetCount - this.count, 0 , int.MaxValue);
        }
    }

    public bool IsCompleted
    {
        get
        {
            return (this.CountLeft <= 0);
        }
    }

    /// <summary>
    /// The checks act as filters. With both flags off, every ball counts.
    /// </summary>
    public void UpdateTask(Ball ball) {
        if (this.Config.checkColor && (ball.ballColor != this.Config.ballColor)) {
            return;
        }

        if (this.Config.checkType && (ball.ballType != this.Config.ballType))
        {
            return;
        }

        this.count += 1;
    }
}
