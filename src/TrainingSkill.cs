using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// This skill teaches another skill to the atarget
/// </summary>
public class TrainingSkill : Skill
{
    /// <summary>
    /// Gets or sets the skill learned
    /// </summary>
    public Skill Skill;

    /// <summary>
    /// Determine if the skill can target a specific creature
    /// </summary>
    /// <param name="target">Target creature</param>
    /// <returns>True if the skill can target, false if not</returns>
    public override bool CanTarget(Creature target)
    {
        // A creature that already knows the skill cannot be targeted, which prevents teaching it
        // twice.
        return base.CanTarget(target) && !target.Skills.Contains(Skill);
    }

    /// <summary>
    /// Execute the skill
    /// </summary>
    /// <param name="skillLevel">Level of skill being executed</param>
    /// <param name="executor">Casting creature</param>
    /// <param name="targets">Target creatures</param>    
    public override void Execute(BattleManager manager, int skillLevel, Creature executor, System.Collections.Generic.List<Creature> targets)
    {
        base.Execute(manager, skillLevel, executor, targets);

        foreach (Creature creature in targets)
        {
            // This check is repeated in case the target list was built without CanTarget.
            if (!creature.Skills.Contains(Skill))
            {
                MessageLog.AddMessage(GameUI.FormatCreatureName(creature) + " learns " + Skill.Name);
                creature.Skills.Add(Skill);
                // The stats are recalculated so that a passive skill just learned takes effect at
                // once.
                creature.UpdateStats();
            }
        }
    }
}
