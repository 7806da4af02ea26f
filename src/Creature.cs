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

    /// <summary>
    /// Takes a class at a level: its skills, stats and full health.
    /// </summary>
    protected void Initialize(CreatureClass type, int level)
    {
        Class = type;
        Level = level;
        Skills = new List<Skill>(type.Skills);
        UpdateStats();
        Heal();
    }

    /// <summary>
    /// Adds a buff, dropping those that have ended, and updates the stats.
    /// </summary>
    public void AddBuff(Buff buff)
    {
        Buffs.RemoveAll(b => b.Ended);
        Buffs.Add(buff);
        UpdateStats();
    }

    /// <summary>
    /// Recomputes the stats from the class, the level and the active buffs.
    /// </summary>
    public void UpdateStats()
    {
        CreatureState b = Class.BaseStats, g = Class.StatsPerLevel;
        int n = Level - 1;
        Stats.MaxHP = b.MaxHP + g.MaxHP * n;
        Stats.MaxMP = b.MaxMP + g.MaxMP * n;
        Stats.Attack = b.Attack + g.Attack * n;
        Stats.Defense = b.Defense + g.Defense * n;
        foreach (Buff buff in Buffs)
        {
            if (!buff.Ended)
            {
                Stats.MaxHP += buff.ModStats.MaxHP;
                Stats.MaxMP += buff.ModStats.MaxMP;
                Stats.Attack += buff.ModStats.Attack;
                Stats.Defense += buff.ModStats.Defense;
            }
        }

        Stats.HP = Mathf.Clamp(Stats.HP, 0, Stats.MaxHP);
        Stats.MP = Mathf.Clamp(Stats.MP, 0, Stats.MaxMP);
    }

    /// <summary>
    /// Restores HP and MP and brings the creature back to life.
    /// </summary>
    public void Heal()
    {
        Stats.HP = Stats.MaxHP;
        Stats.MP = Stats.MaxMP;
        Status = CreatureStatus.Alive;
    }

    public override string ToString()
    {
        return Name;
    }
}
