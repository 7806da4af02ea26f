/// <summary>
/// A monster of a MonsterClass.
/// </summary>
public class Monster : Creature
{
    public MonsterClass MonsterClass;
}
