using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// This class executes a skill contained with an usable item
/// </summary>
public class UseItemSkill : Skill
{
    /// <summary>
    /// This must be set through Item before Name, CanTarget or Execute is used, because each of
    /// them dereferences it.
    /// </summary>
    private UsableItem m_item;

    /// <summary>
    /// Gets or sets the item being used
    /// </summary>
    public UsableItem Item
    {
        get
        {
            return m_item;
        }

        set
        {
            m_item = value;
            // The setter copies the item skill's type and targeting so menus treat this wrapper
            // like the item's skill.
            Type = m_item.Skill.Type;
            Targeting = m_item.Skill.Targeting;
        }
    }

    /// <summary>
    /// Gets the skill name
    /// </summary>
    public override string Name
    {
        get
        {
            return m_item.Name;
        }
    }

    /// <summary>
    /// Determine if the skill can target a specific creature
    /// </summary>
    /// <param name="target">Target creature</param>
    /// <returns>True if the skill can target, false if not</returns>
    public override bool CanTarget(Creature target)
    {
        return m_item.Skill.CanTarget(target);
    }

    /// <summary>
    /// Execute the skill
    /// </summary>
    /// <param name="skillLevel">Level of skill being executed</param>
    /// <param name="executor">Casting creature</param>
    /// <param name="targets">Target creature</param>    
    public override void Execute(BattleManager manager, int skillLevel, Creature executor, System.Collections.Generic.List<Creature> targets)
    {
        // The item's own skill level is used, and the executor is passed as null, so no MP is
        // charged and no caster name appears in its messages.
        Item.Skill.Execute(manager, Item.SkillLevel, null, targets);
    }
}
