/// <summary>
/// A creature's stats, or the change a buff makes to them.
/// </summary>
public class CreatureState
{
    public int HP;
    public int MaxHP;
    public int MP;
    public int MaxMP;
    public int Attack;
    public int Defense;
}
