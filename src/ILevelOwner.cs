/// <summary>
/// Callbacks a level owner receives when a level is completed or unlocked.
/// </summary>
public interface ILevelOwner
{
    void NotifyLevelCompleted(Level l);
    void NotifyLevelUnlocked(Level l);
}
