/// <summary>
/// A party on the world map.
/// </summary>
public class WorldParty
{
    public Party Party;
}
