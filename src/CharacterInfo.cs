using System.Collections.Generic;

/// <summary>
/// A character's record: named counters such as Victories.
/// </summary>
public class CharacterInfo
{
    public Dictionary<string, int> Values = new Dictionary<string, int>();

    public void AdjustValue(string key, int delta)
    {
        int value;
        Values.TryGetValue(key, out value);
        Values[key] = value + delta;
    }
}
