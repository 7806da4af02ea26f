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

    public Building ConstructBuilding(BuildingType type, int lot)
    {
        throw new NotImplementedException();
    }

    public void DisassembleParty(IEnumerable<Creature> members)
    {
        throw new NotImplementedException();
    }
}
