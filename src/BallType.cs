/// <summary>
/// Kinds of ball, numbered 0 to 10, with Default as zero.
/// </summary>
public enum BallType
{
    Default = 0,
    Brush = 1,
    Rainbow = 2,
    MegaLike = 3,
    Gift = 4,
    Ice = 5,
    ChristmasLight = 6,
    StepsTaps = 7,
    StepSeconds = 8,
    Europe = 9,
    Dislike = 10
}
