using System;
using System.Collections.Generic;

/// <summary>
/// A kind of monster, with its rewards.
/// </summary>
public class MonsterClass : CreatureClass
{
    public int Level = 1;
    public List<DroppableItem> DroppableItems = new List<DroppableItem>();

    public int GetXpValue(int level)
    {
        throw new NotImplementedException();
    }

    public int GetGoldValue(int level)
    {
        throw new NotImplementedException();
    }

    public float GetItemDropRate(int level)
    {
        throw new NotImplementedException();
    }
}
