using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// This skill stuns the target and adds another effect
/// </summary>
public class StunSkill : Skill
{
    /// <summary>
    /// Gets or sets the object to spawn with this skill
    /// </summary>
    public Transform Action;

    /// <summary>
    /// Gets or sets the base amont of time to stun the creature
    /// </summary>
    public int StunTime;

    /// <summary>
    /// Gets or sets the modifier for extra time per level
    /// </summary>
    public int StunTimePerLevel;

    /// <summary>
    /// Gets or sets the skill effect
    /// </summary>
    public Skill StatusEffect;

    /// <summary>
    /// Execute the skill
    /// </summary>
    /// <param name="skillLevel">Level of skill being executed</param>
    /// <param name="executor">Casting creature</param>
    /// <param name="targets">Target creatures</param>    
    public override void Execute(BattleManager manager, int skillLevel, Creature executor, System.Collections.Generic.List<Creature> targets)
    {
        base.Execute(manager, skillLevel, executor, targets);

        // Worked example: StunTime 100 and 20 per level at level 2 gives 140.
        int stunned = StunTime + (StunTimePerLevel * skillLevel);
        foreach (Creature creature in targets)
        {
            // An immune target gets neither the delay nor the status buff.
            if (creature.Class.ImmuneToStun)
            {
                MessageLog.AddMessage(GameUI.FormatCreatureName(creature) + " cannot be stunned");
            }
            else
            {
                // manager must not be null, so this skill only works in battle.
                manager.DelayCommand(creature, stunned);

                if (null != StatusEffect)
                {
                    Buff buff = new Buff();
                    buff.SkillName = Name;
                    // The status buff lasts one duration unit no matter how long the stun is.
                    buff.Duration = 1;
                    buff.ModAttributes = new CreatureAttributes();
                    buff.ModStats = new CreatureState();
                    buff.ModResistances = new CreatureResistances();
                    buff.StatusSkill = StatusEffect;
                    buff.CombatOnly = true;

                    creature.AddBuff(buff);
                }

                // The executor is formatted here, so a null executor may fail.
                MessageLog.AddMessage(GameUI.FormatCreatureName(executor) + " stuns " + GameUI.FormatCreatureName(creature));

                if (null != Action)
                {
                    SpawnAction(manager, executor, Action, creature);
                }
            }
        }
    }
}
