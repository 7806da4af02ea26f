using System.Collections.Generic;

/// <summary>
/// A skill run in battle at its executor's total level.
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

    public override void Run(BattleManager manager)
    {
        Skill.Execute(manager, Executor.TotalLevel, Executor, Targets);
    }
}
