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
        List<string> lines = new List<string>();
        if (null != resources)
        {
            lines.Add(resources.Gold + " gold");
        }
        if (null != items)
        {
            lines.AddRange(items.ConvertAll(item => item.Name));
        }
        if (0 != xp)
        {
            lines.Add(xp + " XP");
        }
        return string.Join("\n", lines);
    }
}
