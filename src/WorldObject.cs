/// <summary>
/// A thing placed on the world map.
/// </summary>
public class WorldObject
{
}
