using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// This skill restores some amount of MP to the target.
/// </summary>
public class RestoreMpSkill : Skill
{
    /// <summary>
    /// Gets or sets the base amount of MP restored
    /// </summary>
    public int MpRestored;

    /// <summary>
    /// Gets or sets the modifier of the amount of MP restored per level
    /// </summary>
    public int MpRestoredPerLevel;

    /// <summary>
    /// Gets or sets the multiplier of the variance in the amount MP restored
    /// </summary>
    public float Variance;

    /// <summary>
    /// Gets or sets the object to spawn with this skill
    /// </summary>
    public Transform Action;

    /// <summary>
    /// Execute the skill
    /// </summary>
    /// <param name="manager">Battle manager</param>
    /// <param name="skillLevel">Level of skill being executed</param>
    /// <param name="executor">Casting creature</param>
    /// <param name="target">Target creature</param> 
    public override void Execute(BattleManager manager, int skillLevel, Creature executor, System.Collections.Generic.List<Creature> targets)
    {
        base.Execute(manager, skillLevel, executor, targets);

        foreach (Creature creature in targets)
        {
            // Worked example: MpRestored 10, MpRestoredPerLevel 2, level 3 gives 16; with Variance
            // 0.25 the roll lies between 12 and 20.
            int restored = MpRestored + (MpRestoredPerLevel * skillLevel);
            int roll = (int)MyRandom.Range(restored * (1 - Variance), restored * (1 + Variance));

            // This computes how much MP actually changes after clamping to zero and MaxMP, so the
            // log reports the effective amount rather than the roll.
            int effective = Mathf.Clamp(creature.Stats.MP + roll, 0, creature.Stats.MaxMP) - creature.Stats.MP;

            creature.Stats.MP = Mathf.Clamp(creature.Stats.MP + roll, 0, creature.Stats.MaxMP);
            if (!Silent)
            {
                // A null executor or a self-cast is logged as the target restoring its own MP.
                if (null == executor || executor == creature)
                {
                    MessageLog.AddMessage(GameUI.FormatCreatureName(creature) + " restores " + effective + " MP");
                }
                else
                {
                    MessageLog.AddMessage(GameUI.FormatCreatureName(executor) + " restores " + effective + " MP to " + GameUI.FormatCreatureName(creature));
                }
            }

            if (null != Action)
            {
                SpawnAction(manager, executor, Action, creature);
            }
        }
    }
}
