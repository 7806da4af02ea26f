/// <summary>
/// An amount of resources: gold.
/// </summary>
public class TownResources
{
    /// <summary>
    /// The only amount; every operator below reads just this field.
    /// </summary>
    public int Gold;

    public static TownResources operator +(TownResources a, TownResources b)
    {
        return new TownResources() { Gold = a.Gold + b.Gold };
    }

    /// <summary>
    /// Returns a new object, so -= in Town and TownUI replaces the world's instance, and nothing
    /// stops Gold going below zero.
    /// </summary>
    public static TownResources operator -(TownResources a, TownResources b)
    {
        return new TownResources() { Gold = a.Gold - b.Gold };
    }

    public static bool operator >=(TownResources a, TownResources b)
    {
        return a.Gold >= b.Gold;
    }

    public static bool operator <=(TownResources a, TownResources b)
    {
        return a.Gold <= b.Gold;
    }
}
