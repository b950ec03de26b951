/// <summary>
/// Episode states with values rising from Locked (0) to Completed (4).
/// </summary>
public enum EpisodeState
{
    Locked = 0,
    Available = 1,
    Opened = 2,
    Unlocked = 3,
    Completed = 4
}
