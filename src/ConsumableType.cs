/// <summary>
/// Consumable kinds; Followers, at zero, is the only member.
/// </summary>
public enum ConsumableType
{
    Followers = 0
}
