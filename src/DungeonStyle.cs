/// <summary>
/// The look of a dungeon.
/// </summary>
public class DungeonStyle
{
    public DungeonEnvironment Environment = new DungeonEnvironment();
}
