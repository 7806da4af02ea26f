using System;
using System.Collections.Generic;

/// <summary>
/// A skill run in battle.
/// </summary>
public class BattleEventSkill : BattleEvent
{
    public List<Creature> Targets;
    public Skill Skill;

    public BattleEventSkill(Creature executor, List<Creature> targets, Skill skill)
    {
        Executor = executor;
        Targets = targets;
        Skill = skill;
    }
}
