using System.Collections.Generic;

public class LevelResult
{
    public LevelResult(Level level, bool isCompleted, int score, List<bool> tasksStates)
    {
        this.Level = level;
        this.IsCompleted = isCompleted;
        this.Score = score;
        this.TasksStates = tasksStates;
        this.FollowersAward = isCompleted ? level.Config.levelLikes.GetFollowersAward(Rating, level.Data.Raiting) : 0;
    }

    public Level Level { get; private set; }
    public bool IsCompleted { get; private set; }
    public int Score { get; private set; }
    /// <summary>
    /// The rating is recalculated from the score each time it is read.
    /// </summary>
    public int Rating { get { return this.Level.Config.levelLikes.GetRaiting(Score); } }
    /// <summary>
    /// The award depends on the new rating compared with the one stored before this result was
    /// saved, and it is 0 for failed levels.
    /// </summary>
    public int FollowersAward { get; private set; }
    public List<bool> TasksStates { get; private set; }
}
