/// <summary>
/// Two level kinds: Taps (0) and Seconds (1).
/// </summary>
public enum LevelType
{
    Taps = 0,
    Seconds = 1
}
