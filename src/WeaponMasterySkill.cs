using UnityEngine;

/// <summary>
/// This class modifies a creature's stats when using a specific weapon
/// </summary>
public class WeaponMasterySkill : PassiveSkill
{
    /// <summary>
    /// Gets or sets the weapon
    /// </summary>
    public WeaponClass Weapon;

    /// <summary>
    /// Gets or sets the chance for a critical hit
    /// </summary>
    public float CriticalChance;

    /// <summary>
    /// Gets or sets the default attack modifier
    /// </summary>
    public float AttackModifier = 1.0f;

    /// <summary>
    /// Gets or sets the default defense modifier
    /// </summary>
    public float DefenseModifier = 1.0f;

    /// <summary>
    /// Gets or sets the attack modifier on a critical
    /// </summary>
    public float CriticalAttackModifier = 1.0f;

    /// <summary>
    /// Gets or sets the defense modifier on a critical
    /// </summary>
    public float CriticalDefenseModifier = 1.0f;

    /// <summary>
    /// Gets the short description of the skill
    /// </summary>
    /// <param name="executor">The creature who triggered the skill (or null)</param>
    /// <returns>The short description of the skill</returns>
    public override string GetDescriptionSuffix(Creature executor)
    {
        // Modifiers are shown as percentages above 1; worked example: 1.2 gives +20, and 1.2 times
        // a 1.5 critical gives +80.
        int attack = Mathf.RoundToInt((AttackModifier - 1.0f) * 100.0f);
        int critAttack = Mathf.RoundToInt((AttackModifier * CriticalAttackModifier - 1.0f) * 100.0f);

        int defense = Mathf.RoundToInt((DefenseModifier - 1.0f) * 100.0f);
        int critDefense = Mathf.RoundToInt((DefenseModifier * CriticalDefenseModifier - 1.0f) * 100.0f);

        string text = string.Empty;
        // A part is only shown when both its normal and its critical value are nonzero.
        if (0 != attack && 0 != critAttack)
        {
            // The format "+#;-#" always shows the sign.
            text += "ATK " + GameUI.FormatColor(attack.ToString("+#;-#"), Color.green) + "%";
            text += "(" + GameUI.FormatColor(critAttack.ToString("+#;-#"), Color.red) + "%)";
        }

        if (0 != defense && 0 != critDefense)
        {
            if (string.Empty != text)
            {
                text += ", ";
            }

            text += "DEF " + GameUI.FormatColor(defense.ToString("+#;-#"), Color.green) + "%";
            text += "(" + GameUI.FormatColor(critDefense.ToString("+#;-#"), Color.red) + "%)";
        }

        if (0 != CriticalChance)
        {
            if (string.Empty != text)
            {
                text += ", ";
            }

            // The chance is truncated, not rounded; 0.155 shows as 15.
            text += GameUI.FormatColor(((int)(CriticalChance * 100.0f)).ToString(), Color.red) + "% Critical";
        }

        return text;
    }

    /// <summary>
    /// Gets the full description of the skill
    /// </summary>
    /// <param name="executor">The creature who triggered the skill (or null)</param>
    /// <returns>The full description of the skill</returns>
    public override string GetFullDescription(Creature executor)
    {
        return base.GetFullDescription(executor) + "\n\n" + GetDescriptionSuffix(executor);
    }
}
