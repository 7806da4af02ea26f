using UnityEngine;
using System.Xml.Serialization;
using System.Xml.Schema;

/// <summary>
/// A place which enchants and repairs items
/// </summary>
public class BuildingTemple : BuildingStore
{
    /// <summary>
    /// All storage and turn behavior comes from BuildingStore; this type only gives temples their
    /// own class.
    /// </summary>
    public BuildingTemple()
    {
    }

    /// <summary>
    /// Initializes a new instance of the building class.
    /// </summary>
    /// <param name="town"></param>
    /// <param name="type"></param>
    public BuildingTemple(Town town, StoreBuildingType type) : base(town, type)
    {
    }
}
