/*
 * Resolves one attack from an executor on a target. A roll decides a miss; otherwise the damage is
 * applied, the target may die, and lines go to the message log. Every skill of the target then
 * gets HandlePostAttack with the outcome, even on a miss.
 */
using UnityEngine;

/// <summary>
/// How an attack went.
/// </summary>
public enum AttackResult
{
    /// <summary>
    /// Stays the outcome when the roll misses, and is passed as such to the target's skills.
    /// </summary>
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
        AttackResult result = AttackResult.Miss;
        string name = GameUI.FormatCreatureName(executor);
        if (MyRandom.Value < miss)
        {
            MessageLog.AddMessage(name + " misses " + GameUI.FormatCreatureName(target));
        }
        else
        {
            result = critical ? AttackResult.Critical : AttackResult.Hit;
            // The damage is at least 1. For example, Attack 10 plus attack 2, times 1.5, minus
            // Defense 4 times 1, gives 18 - 4 = 14.
            int damage = Mathf.Max(1, Mathf.RoundToInt((executor.Stats.Attack + attack) * attackModifier - target.Stats.Defense * defenseModifier));
            // HP stops at 0, so the death check on the next lines can compare against 0 exactly.
            target.Stats.HP = Mathf.Max(0, target.Stats.HP - damage);
            string type = DamageTypes.Neutral == force ? string.Empty : " " + force;
            MessageLog.AddMessage(name + (critical ? " critically hits " : " hits ") + GameUI.FormatCreatureName(target) + " for " + damage + type + " damage");
            if (0 == target.Stats.HP)
            {
                target.Status = CreatureStatus.Dead;
                MessageLog.AddMessage(GameUI.FormatCreatureName(target) + " dies");
            }
        }

        // Works on an array copy, so a handler that changes target.Skills does not break the loop.
        foreach (var skill in target.Skills.ToArray())
        {
            skill.HandlePostAttack(manager, target, executor, result);
        }
    }
}
