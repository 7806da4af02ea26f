using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dungeon of the current adventure: its grid size, parties, style and treasure tally.
/// </summary>
public class Dungeon : MonoBehaviour
{
    /// <summary>
    /// The dungeon being played.
    /// </summary>
    public static Dungeon Instance { get; private set; }

    public int Width = 8;
    public int Height = 8;
    public int NumTowers = 1;
    public DungeonStyle Style = new DungeonStyle();
    public List<Transform> Players = new List<Transform>();
    public DungeonTreasure Treasure = new DungeonTreasure();

    void Awake()
    {
        Instance = this;
        GetComponent<BlockGridManager>().Reset(Width, Height);
    }

    /// <summary>
    /// The party whose HUD is shown.
    /// </summary>
    public Transform GetActivePlayer()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Leaves a tombstone where the active party fell.
    /// </summary>
    public void CreateTombstone()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Puts a new monster of that class in the party's slot, with its object under the party's.
    /// </summary>
    public Creature AddMonsterToParty(PartyComponent party, MonsterClass type, int level, BattleSlot slot)
    {
        throw new NotImplementedException();
    }
}
