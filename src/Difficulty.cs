/// <summary>
/// The game's difficulty; it scales the XP won in battle.
/// </summary>
public class Difficulty
{
    /// <summary>
    /// XP percentage.
    /// </summary>
    public int XpPercent = 100;

    public int AdjustXp(int xp)
    {
        return xp * XpPercent / 100;
    }
}
