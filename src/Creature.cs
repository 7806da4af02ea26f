using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Whether a creature lives.
/// </summary>
public enum CreatureStatus
{
    Alive,
    Dead,
}

/// <summary>
/// Lasting conditions on a character.
/// </summary>
[Flags]
public enum StatusEffects
{
    None = 0,
    Stunned = 1,
}

/// <summary>
/// A character or monster: its class, level, stats, skills, buffs and party.
/// </summary>
public class Creature
{
    public string Name;
    public int Level = 1;
    public CreatureState Stats = new CreatureState();
    public CreatureStatus Status = CreatureStatus.Alive;
    public List<Skill> Skills = new List<Skill>();
    public List<Buff> Buffs = new List<Buff>();
    public Equipment Equipment = new Equipment();
    public Party Party;
    public GameObject Object;
    public CreatureClass Class;

    /// <summary>
    /// The level with every bonus.
    /// </summary>
    public virtual int TotalLevel
    {
        get { return Level; }
    }

    public void AddBuff(Buff buff)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Recomputes the stats from the class, the level and the active buffs.
    /// </summary>
    public void UpdateStats()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Restores HP and MP and brings the creature back to life.
    /// </summary>
    public void Heal()
    {
        throw new NotImplementedException();
    }

    public override string ToString()
    {
        return Name;
    }
}
