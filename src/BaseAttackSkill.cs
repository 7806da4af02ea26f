using System;

/// <summary>
/// How an attack went.
/// </summary>
public enum AttackResult
{
    Miss,
    Hit,
    Critical,
}

/// <summary>
/// A skill that attacks.
/// </summary>
public class BaseAttackSkill : Skill
{
    /// <summary>
    /// Rolls a miss, deals the damage and lets the target's skills answer.
    /// </summary>
    protected void AttackTarget(BattleManager manager, int skillLevel, Creature executor, Creature target, DamageTypes force, float attackModifier, float defenseModifier, int attack, float miss, bool critical)
    {
        throw new NotImplementedException();
    }
}
