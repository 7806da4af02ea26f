/// <summary>
/// The player's wizard; its power scales the XP won in battle.
/// </summary>
public class Wizard
{
    /// <summary>
    /// XP percentage.
    /// </summary>
    public int Power = 100;

    public int ApplyPower(int xp)
    {
        return xp * Power / 100;
    }
}
