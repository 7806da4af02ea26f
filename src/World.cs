using System.Collections.Generic;

/// <summary>
/// How an adventure ended.
/// </summary>
public enum AdventureResult
{
    None,
    Success,
    PartyDestroyed,
    PartyDestroyedBoss,
}

/// <summary>
/// Where an adventure takes place.
/// </summary>
public enum AdventureType
{
    Dungeon,
    SoloDungeonTown,
}

/// <summary>
/// The world: its turn, treasury, towns, parties and objects.
/// </summary>
public class World
{
    public int Turn;
    public TownResources Resources = new TownResources();
    public List<Town> Towns = new List<Town>();
    public List<WorldParty> Parties = new List<WorldParty>();
    public List<WorldObject> Objects = new List<WorldObject>();
}
