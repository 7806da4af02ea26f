using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This skill attacks using a weapon, applying an additional weapon effect
/// </summary>
public class WeaponSkill : BaseAttackSkill
{
    /// <summary>
    /// Gets or sets if the damage type is overriden
    /// </summary>
    public bool OverrideDamageType;

    /// <summary>
    /// Gets or sets the type of damage
    /// </summary>
    public DamageTypes DamageType;

    /// <summary>
    /// Gets or sets the attack modifier
    /// </summary>
    public float AttackModifier = 1.0f;

    /// <summary>
    /// Gets or sets the defense modifier
    /// </summary>
    public float DefenseModifier = 1.0f;

    /// <summary>
    /// Execute the skill
    /// </summary>
    /// <param name="skillLevel">Level of skill being executed</param>
    /// <param name="executor">Casting creature</param>
    /// <param name="targets">Target creatures</param>    
    public override void Execute(BattleManager manager, int skillLevel, Creature executor, System.Collections.Generic.List<Creature> targets)
    {
        base.Execute(manager, skillLevel, executor, targets);
        
        // A null executor throws here; weapon attacks need a caster.
        Weapon weapon = executor.Equipment.GetItem(EquipmentSlots.MainHand) as Weapon;
        if (null == weapon)
        {
            // Bare hands fall back to the manager's default weapon, which must not be null for the
            // mastery lookup below.
            weapon = manager.DefaultWeapon;
            Debug.LogWarning(executor + " attacked with out a weapon");
        }

        DamageTypes force = DamageTypes.Neutral;
        if (OverrideDamageType)
        {
            force = DamageType;
        }

        // Hack: hardcode weapon mastery
        WeaponMasterySkill masteryWeapon = executor.Skills.Find(s => s is WeaponMasterySkill && ((WeaponMasterySkill)s).Weapon == weapon.WeaponClass) as WeaponMasterySkill;

        foreach (Creature creature in targets)
        {
            // Redirect to any viable target
            Creature target = creature;
            // Dead targets are replaced by the default target so that the attack is not wasted.
            if (CreatureStatus.Alive != target.Status)
            {
                target = manager.SelectDefaultTarget(executor);
            }

            float attack = AttackModifier;
            float defend = DefenseModifier;

            bool crit = false;

            // Hack: hardcoded
            if (null != masteryWeapon)
            {
                attack *= masteryWeapon.AttackModifier;
                defend *= masteryWeapon.DefenseModifier;

                // roll for critical
                if (MyRandom.Value < masteryWeapon.CriticalChance)
                {
                    crit = true;
                    MessageLog.AddMessage(masteryWeapon.Message, masteryWeapon.MessageColor);
                    // Critical modifiers multiply on top of the mastery's modifiers, matching the
                    // figures shown in the mastery's description.
                    attack *= masteryWeapon.CriticalAttackModifier;
                    defend *= masteryWeapon.CriticalDefenseModifier;

                    CameraShake shake = Camera.main.GetComponent<CameraShake>();
                    if (null != shake)
                    {
                        shake.ShakeCamera(0.5f);
                    }
                }
            }

            // Attack
            AttackTarget(manager, skillLevel, executor, target, force, attack, defend, weapon.WeaponClass.Attack, weapon.WeaponClass.Miss, crit);
        }
    }
}
