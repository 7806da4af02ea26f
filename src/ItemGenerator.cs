using System.Linq;
using UnityEngine;

/// <summary>
/// Makes items from the Items/ assets.
/// </summary>
public static class ItemGenerator
{
    /// <summary>
    /// A copy of a random Items/ asset whose Level is in [minLevel, maxLevel], or, if none is, of
    /// the one whose Level is nearest (never the default weapon); the quality does not change the pick.
    /// </summary>
    public static Item GenerateRandomItem(int minLevel, int maxLevel, float quality = 1.0f)
    {
        var items = Resources.LoadAll("Items", typeof(Item)).Cast<Item>().Where(i => "Fists" != i.name).ToList();
        Item template = items.Where(i => i.Level >= minLevel && i.Level <= maxLevel).FromArray()
            ?? items.OrderBy(i => System.Math.Max(minLevel - i.Level, i.Level - maxLevel)).First();
        return Instantiate(template);
    }

    /// <summary>
    /// A copy of the item that keeps the asset's name.
    /// </summary>
    public static T Instantiate<T>(T template) where T : Item
    {
        T item = Object.Instantiate(template);
        item.name = template.name;
        return item;
    }

    /// <summary>
    /// The item as a string: its asset name.
    /// </summary>
    public static string SerializeItem(Item item)
    {
        return item.name;
    }

    /// <summary>
    /// A copy of the Items/ asset that SerializeItem named.
    /// </summary>
    public static Item DeserializeItem(string data)
    {
        return Instantiate(Resources.Load<Item>("Items/" + data));
    }
}
