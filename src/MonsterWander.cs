using System;
using UnityEngine;

/// <summary>
/// The kind of a monster group.
/// </summary>
public enum MonsterGroupType
{
    Normal,
    Small,
}

/// <summary>
/// Moves a monster group each turn: it faces an adjacent party, or steps at random.
/// </summary>
public class MonsterWander : MonoBehaviour
{
    public MonsterGroupType GroupType;

    void UpdateTurn()
    {
        throw new NotImplementedException();
    }
}
