/// <summary>
/// A monster of a MonsterClass.
/// </summary>
public class Monster : Creature
{
    /// <summary>
    /// A monster of that class at that level, named after the class, at full health.
    /// </summary>
    public Monster(MonsterClass type, int level)
    {
        Name = type.name;
        Initialize(type, level);
    }

    /// <summary>
    /// The monster's class.
    /// </summary>
    public MonsterClass MonsterClass
    {
        get { return Class as MonsterClass; }
    }
}
