using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This skill will set the current battle stage
/// </summary>
public class SetBattleStage : Skill
{
    /// <summary>
    /// Gets or sets the new battle stage
    /// </summary>
    public int Stage;

    /// <summary>
    /// Execute the skill
    /// </summary>
    /// <param name="manager">The battle manager</param>
    /// <param name="skillLevel">Level of the skill</param>
    /// <param name="executor">Casting creature</param>
    /// <param name="targets">Target creature</param>
    public override void Execute(BattleManager manager, int skillLevel, Creature executor, System.Collections.Generic.List<Creature> targets)
    {
        // The message is sent before the stage changes; manager must not be null.
        base.Execute(manager, skillLevel, executor, targets);
        // The stage number is copied unchanged; this skill puts no limit on its range.
        manager.Stage = Stage;
    }
}
