/// <summary>
/// Lists ball colours and country-named entries with fixed integer values 0 to 27, while AnyColor
/// and NOColor sit apart at 998 and 999.
/// </summary>
public enum BallColor
{
    Brown = 0,
    DarkBlue = 1,
    DarkGreen = 2,
    Green = 3,
    Grey = 4,
    LightBlue = 5,
    LightRed = 6,
    LightViolet = 7,
    Orange = 8,
    Pink = 9,
    Red = 10,
    Turquoise = 11,
    Vinous = 12,
    Violet = 13,
    White = 14,
    Yellow = 15,
    France = 16,
    Russia = 17,
    Greece = 18,
    Spain = 19,
    Germany = 20,
    England = 21,
    Nederlands = 22,
    Italy = 23,
    Norway = 24,
    Czech = 25,
    Sweden = 26,
    Hungary = 27,
    AnyColor = 998,
    NOColor = 999
}
