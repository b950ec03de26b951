using System;

/// <summary>
/// Serializable pairing of a LevelConfig with its minutesForUnlock value.
/// </summary>
[Serializable]
public struct TimeEpisodeLevel
{
    public int minutesForUnlock;
    public LevelConfig level;
}
