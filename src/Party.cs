using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A row of a party's battle line.
/// </summary>
public enum BattleRow
{
    None,
    Front,
    Back,
}

/// <summary>
/// A place in a battle row.
/// </summary>
public enum BattlePosition
{
    None,
    Left,
    Center,
    Right,
}

/// <summary>
/// A slot of a party: row and place.
/// </summary>
public struct BattleSlot
{
    public BattleRow Row;
    public BattlePosition Position;
}

/// <summary>
/// A party of creatures in slots.
/// </summary>
public class Party
{
    /// <summary>
    /// The slots: Front Left, Center, Right, then Back Left, Center, Right.
    /// </summary>
    public Creature[] Members = new Creature[6];

    /// <summary>
    /// How many slots the party has.
    /// </summary>
    public int NumMembers
    {
        get { return Members.Length; }
    }

    /// <summary>
    /// How many members live.
    /// </summary>
    public int NumLivingMembers
    {
        get { return LivingMembers.Count(); }
    }

    /// <summary>
    /// The members, slot by slot.
    /// </summary>
    public IEnumerable<Creature> ActiveMembers
    {
        get { return Members.Where(c => null != c); }
    }

    /// <summary>
    /// The living members, slot by slot.
    /// </summary>
    public IEnumerable<Creature> LivingMembers
    {
        get { return ActiveMembers.Where(c => CreatureStatus.Alive == c.Status); }
    }

    /// <summary>
    /// The first empty slot, front row first; None/None when the party is full.
    /// </summary>
    public BattleSlot FindEmptySlot()
    {
        int i = Array.IndexOf(Members, null);
        return i < 0 ? new BattleSlot() : new BattleSlot() { Row = (BattleRow)(i / 3 + 1), Position = (BattlePosition)(i % 3 + 1) };
    }

    /// <summary>
    /// Puts the creature in that slot, as a member of this party.
    /// </summary>
    public void SetMember(BattleSlot slot, Creature creature)
    {
        Members[((int)slot.Row - 1) * 3 + (int)slot.Position - 1] = creature;
        creature.Party = this;
    }

    /// <summary>
    /// Puts the creature in the first empty slot; false when the party is full.
    /// </summary>
    public bool Add(Creature creature)
    {
        BattleSlot slot = FindEmptySlot();
        if (BattleRow.None == slot.Row)
        {
            return false;
        }

        SetMember(slot, creature);
        return true;
    }
}
