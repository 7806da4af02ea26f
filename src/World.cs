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

    /// <summary>
    /// Moves the world one turn on: every building of every town has its turn.
    /// </summary>
    public void NextTurn()
    {
        ++Turn;
        foreach (Town town in Towns)
        {
            foreach (Building building in town.Buildings)
            {
                building.UpdateTurn();
            }
        }
    }
}
