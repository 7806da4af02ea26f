using System;
using UnityEngine;

/// <summary>
/// Makes items from the Items/ assets.
/// </summary>
public static class ItemGenerator
{
    public static Item GenerateRandomItem(int minLevel, int maxLevel, float quality = 1.0f)
    {
        throw new NotImplementedException();
    }

    public static T Instantiate<T>(T template) where T : Item
    {
        throw new NotImplementedException();
    }

    public static string SerializeItem(Item item)
    {
        throw new NotImplementedException();
    }

    public static Item DeserializeItem(string data)
    {
        throw new NotImplementedException();
    }
}
