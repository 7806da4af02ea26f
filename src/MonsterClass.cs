using System.Collections.Generic;

/// <summary>
/// A kind of monster, with its rewards.
/// </summary>
public class MonsterClass : CreatureClass
{
    public int Level = 1;
    public List<DroppableItem> DroppableItems = new List<DroppableItem>();

    /// <summary>
    /// Rewards per monster level: XP, gold and chance of a random item.
    /// </summary>
    public int XpPerLevel = 10;
    public int GoldPerLevel = 10;
    public float ItemDropRatePerLevel = 0.05f;

    /// <summary>
    /// XP for defeating one at that level.
    /// </summary>
    public int GetXpValue(int level)
    {
        return XpPerLevel * level;
    }

    /// <summary>
    /// Gold for defeating one at that level.
    /// </summary>
    public int GetGoldValue(int level)
    {
        return GoldPerLevel * level;
    }

    /// <summary>
    /// Chance of a random item drop at that level.
    /// </summary>
    public float GetItemDropRate(int level)
    {
        return ItemDropRatePerLevel * level;
    }
}
