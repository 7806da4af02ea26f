/// <summary>
/// A skill that is never used, only held.
/// </summary>
public class PassiveSkill : Skill
{
}
