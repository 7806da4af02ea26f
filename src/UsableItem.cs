/// <summary>
/// An item used for its skill.
/// </summary>
public class UsableItem : Item
{
    public Skill Skill;
    public int SkillLevel = 1;
}
