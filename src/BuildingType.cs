using System;
using UnityEngine;

/// <summary>
/// A kind of building: its costs, upkeep, dialog and class.
/// </summary>
public class BuildingType : ScriptableObject
{
    public string WorldIconName;
    public TownResources Maintainance = new TownResources();
    public TownResources[] Costs = new TownResources[0];
    public UIDialog Dialog;

    /// <summary>
    /// The name of the Building class built.
    /// </summary>
    public string BuildingClass;

    /// <summary>
    /// The asset's name.
    /// </summary>
    public string Name
    {
        get { return name; }
    }

    /// <summary>
    /// The type of that name from Buildings/, or null.
    /// </summary>
    public static BuildingType FindType(string name)
    {
        return Resources.Load<BuildingType>("Buildings/" + name);
    }
}
