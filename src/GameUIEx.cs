using System;
using System.Collections.Generic;

/// <summary>
/// Texts of the game's screens.
/// </summary>
public static class GameUIEx
{
    /// <summary>
    /// A line for the gold, one for each item, one for the XP.
    /// </summary>
    public static string GetTreasureDescription(TownResources resources, List<Item> items = null, int xp = 0)
    {
        throw new NotImplementedException();
    }
}
