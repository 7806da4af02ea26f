using System;
using System.Collections.Generic;

/// <summary>
/// How the player stands with a town.
/// </summary>
public enum TownAllianceLevel
{
    Hostile,
    Neutral,
    Allied,
}

/// <summary>
/// A town: its lots of buildings and its heroes at rest.
/// </summary>
public class Town
{
    public string Name;
    public List<Building> Buildings = new List<Building>();
    public List<Creature> Heroes = new List<Creature>();

    /// <summary>
    /// Pays the type's first cost and puts a new building of its class into the lot.
    /// </summary>
    public Building ConstructBuilding(BuildingType type, int lot)
    {
        Game.World.Resources -= type.Costs[0];
        Building building = (Building)Activator.CreateInstance(Type.GetType(type.BuildingClass), this, type);
        Buildings[lot] = building;
        return building;
    }

    /// <summary>
    /// The members of a party come back to the town's heroes.
    /// </summary>
    public void DisassembleParty(IEnumerable<Creature> members)
    {
        Heroes.AddRange(members);
    }
}
