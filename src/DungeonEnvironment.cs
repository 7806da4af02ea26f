/// <summary>
/// The light of a dungeon.
/// </summary>
public class DungeonEnvironment
{
    public float AmbientLight = 1.0f;
}
