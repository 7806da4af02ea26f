using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This skill applies another skill a set number of times.
/// </summary>
public class RepeatedSkill : Skill
{
    /// <summary>
    /// Gets or sets the skill applied each turn
    /// </summary>
    public Skill Skill;

    /// <summary>
    /// Gets or sets if the skill should only be delayed, or should also be applied
    /// </summary>
    public bool Delay;

    /// <summary>
    /// Gets or sets the duration of the buff
    /// </summary>
    public int Duration;

    /// <summary>
    /// Gets or sets the modifier for the duration per skill level
    /// </summary>
    public int DurationPerLevel;

    /// <summary>
    /// Gets the short description of the skill
    /// </summary>
    /// <param name="executor">The creature who triggered the skill (or null)</param>
    /// <returns>The short description of the skill</returns>
    public override string GetDescriptionSuffix(Creature executor)
    {
        // The executor is dereferenced here, so a null executor fails even though the doc allows
        // one; worked example: Duration 3, DurationPerLevel 1, level 4 gives "7 turns".
        int level = executor.TotalLevel;
        int turns = Duration + (DurationPerLevel * level);
        string repeated = turns.ToString() + " turns";
        // The wrapped skill's own suffix is appended, so its text follows the turn count after a
        // comma.
        repeated += ", " + Skill.GetDescriptionSuffix(executor);
        return repeated;
    }

    /// <summary>
    /// Gets the full description of the skill
    /// </summary>
    /// <param name="executor">The creature who triggered the skill (or null)</param>
    /// <returns>The full description of the skill</returns>
    public override string GetFullDescription(Creature executor)
    {
        string text = base.GetFullDescription(executor);

        // Without an executor the suffix is skipped, because the suffix needs the executor's
        // level.
        if (null == executor)
        {
            return text;
        }
        else
        {
            return text + "\n\n" + GetDescriptionSuffix(executor);
        }
    }

    /// <summary>
    /// Execute the skill
    /// </summary>
    /// <param name="manager">The battle manager</param>
    /// <param name="skillLevel">Level of the skill</param>
    /// <param name="executor">Casting creature</param>
    /// <param name="target">Target creature</param>
    public override void Execute(BattleManager manager, int skillLevel, Creature executor, List<Creature> targets)
    {
        // The base call posts the skill message before any buff is added.
        base.Execute(manager, skillLevel, executor, targets);

        // This uses the skill level passed in, while the description uses the executor's total
        // level, so the two counts can differ.
        int duration = Duration + (DurationPerLevel * skillLevel);
        foreach (Creature creature in targets)
        {
            // The buff carries no stat changes of its own; it only holds the wrapped skill and its
            // executor for the repeated application.
            Buff buff = new Buff();
            buff.SkillName = Name;
            buff.Duration = duration;
            buff.ModAttributes = new CreatureAttributes();
            buff.ModStats = new CreatureState();
            buff.ModResistances = new CreatureResistances();
            buff.StatusSkill = Skill;
            buff.StatusExecutor = executor;
            buff.CombatOnly = true;

            creature.AddBuff(buff);

            // If not delayed apply the skill now
            if (!Delay && manager != null)
            {
                List<Creature> specialTargets = manager.SelectTarget(creature, Skill);
                manager.AddEvent(new BattleEventSkill(executor, specialTargets, Skill));
            }
        }
    }
}
