using UnityEngine;
using System.Xml.Serialization;
using System.Xml.Schema;

/// <summary>
/// This towers prevents the exploration of the dungeon if the party strays too close
/// </summary>
public class BuildingGuardTower : Building
{
    /// <summary>
    /// Only upkeep and serialization come from the base class; this type adds no per-turn behavior.
    /// </summary>
    public BuildingGuardTower()
    {
    }

    /// <summary>
    /// Initializes a new instance of the Building class.
    /// </summary>
    /// <param name="town"></param>
    /// <param name="type"></param>
    public BuildingGuardTower(Town town, BuildingType type) : base(town, type)
    {
    }
}
