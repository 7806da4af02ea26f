/// <summary>
/// A change to a creature that lasts some turns.
/// </summary>
public class Buff
{
    public string SkillName;
    public int Duration;
    public CreatureAttributes ModAttributes;
    public CreatureState ModStats;
    public CreatureResistances ModResistances;
    public Skill StatusSkill;
    public Creature StatusExecutor;
    public bool CombatOnly;

    /// <summary>
    /// Set once the buff has ended.
    /// </summary>
    public bool Ended;

    /// <summary>
    /// Ends the buff's effect; the creature drops it later.
    /// </summary>
    public void End(Creature target)
    {
        Ended = true;
        target.UpdateStats();
    }
}
