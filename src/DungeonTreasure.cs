/*
 * Serializable bundle of experience, town resources and items.
 */
using System;
using UnityEngine;

[Serializable]
public class DungeonTreasure
{
    public int Xp;
    public TownResources Resources = new TownResources();
    public ItemList Items = new ItemList();
}
