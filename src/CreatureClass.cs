using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A kind of creature: base stats, growth per level and skills.
/// </summary>
public class CreatureClass : ScriptableObject
{
    public CreatureState BaseStats = new CreatureState();
    public CreatureState StatsPerLevel = new CreatureState();
    public List<Skill> Skills = new List<Skill>();
    public bool ImmuneToStun;

    /// <summary>
    /// XP percentage.
    /// </summary>
    public int XpModifier = 100;
}
