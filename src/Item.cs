using UnityEngine;

/// <summary>
/// An item: its name is the asset's name.
/// </summary>
public class Item : ScriptableObject
{
    public int Level = 1;

    public virtual string Name
    {
        get { return name; }
    }
}
