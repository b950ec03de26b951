/*
 * Tracks score, remaining steps and tasks for one game, raising events when steps, score or rating
 * change. Rating comes from the config's likes table for the current score. Play continues while
 * steps remain and, when there are tasks, until completion, which needs a rating above 0 and every
 * task done.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class GameProgress
{
    public int Score { get; private set; }
    public int Steps { get; private set; }
    public event Action onStepChanged;

    public event Action<GameProgress, int> onScoreChanged;
    public event Action<int> onRatingChanged;
    /// <summary>
    /// Last reported rating; starting at 0, the first score reaching rating 1 raises
    /// onRatingChanged.
    /// </summary>
    int lastRating = 0;

    public float RatingProgress
    {
        get { return Config.levelLikes.GetRaitingProgress(Score); }
    }

    public int RatingIndex
    {
        get { return Config.levelLikes.GetRaiting(Score); }
    }

    public bool AllTasksIsCompleted
    {
        get
        {
            foreach (var task in Tasks)
            {
                if (!task.IsCompleted) return false;
            }
            return true;
        }
    }

    public bool IsPlaying
    {
        // Without tasks only running out of steps ends play; with tasks, completion ends it early,
        // e.g. all tasks done, rating 1 and 3 steps left gives false.
        get { return Tasks.Count == 0 ? !IsFinished : !(IsCompleted || IsFinished); }
    }

    public bool IsCompleted
    {
        get { return RatingIndex > 0 && AllTasksIsCompleted; }
    }

    public bool IsFinished
    {
        // Zero or fewer steps counts as finished.
        get { return Steps <= 0; }
    }

    public List<LevelTask> Tasks { get; private set; }
    private LevelConfig Config { get; set; }


    public GameProgress(LevelConfig config)
    {
        this.Config = config;
        Tasks = new List<LevelTask>();

        foreach (var taskConfig in this.Config.tasks)
        {
            Tasks.Add(new LevelTask(taskConfig));
        }

        Steps = config.stepsCount;
    }

    public void AddScore(int value)
    {
        Score += value;
        var newRating = RatingIndex;

        // Fires only when the index actually changes, in either direction.
        if(newRating != lastRating)
        {
            if (onRatingChanged != null) onRatingChanged(newRating);
            lastRating = newRating;
        }

        if (onScoreChanged != null) onScoreChanged(this, Score);
    }

    public void UpdateTasks(Ball ball)
    {
        foreach (var task in Tasks)
        {
            task.UpdateTask(ball);
        }
    }

    public void NextStep() 
    {
        // At 0 it does nothing and raises no event.
        if (Steps == 0) return;
        ChangeSteps(-1);
    }

    public void AddSteps(int count)
    {
        // Negative counts clamp to 0, so this never reduces steps; adding 0 still raises
        // onStepChanged.
        ChangeSteps(Mathf.Clamp(count, 0, int.MaxValue));
    }

    public void PlayOn()
    {
        // Continuing grants 5 steps for Taps levels and 10 for others.
        ChangeSteps(Config.type == LevelType.Taps ? 5 : 10);
    }

    private void ChangeSteps(int count)
    {
        Steps += count;
        if (onStepChanged != null) onStepChanged();
    }
}
