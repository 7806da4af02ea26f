using System.Collections.Generic;

/// <summary>
/// A dungeon on the world map; a cleared one can leave the map when its adventure ends.
/// </summary>
public class DungeonWorldObject : WorldObject
{
    public bool DestroyOnExit;
    public bool Cleared;

    /// <summary>
    /// Marks the dungeon cleared on success and takes a cleared DestroyOnExit dungeon off the map.
    /// </summary>
    public void AdventureEnded(List<WorldParty> parties, AdventureResult result)
    {
        if (AdventureResult.Success == result)
        {
            Cleared = true;
        }
        if (DestroyOnExit && Cleared)
        {
            Game.World.Objects.Remove(this);
        }
    }
}
