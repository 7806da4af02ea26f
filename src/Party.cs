using System;
using System.Collections.Generic;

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
    public Creature[] Members = new Creature[6];

    public int NumMembers
    {
        get { throw new NotImplementedException(); }
    }

    public int NumLivingMembers
    {
        get { throw new NotImplementedException(); }
    }

    public IEnumerable<Creature> ActiveMembers
    {
        get { throw new NotImplementedException(); }
    }

    public IEnumerable<Creature> LivingMembers
    {
        get { throw new NotImplementedException(); }
    }

    public BattleSlot FindEmptySlot()
    {
        throw new NotImplementedException();
    }
}
