/// <summary>
/// A trait that lowers the MP cost of magic.
/// </summary>
public class PassiveMagicSkill : PassiveSkill
{
    /// <summary>
    /// Discount percentage.
    /// </summary>
    public int MagicPercent;
}
