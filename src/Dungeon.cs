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
        return Players.Find(p => p.GetComponent<PlayerHud>().enabled);
    }

    /// <summary>
    /// Leaves a tombstone where the party with no living member fell, else under the active party.
    /// </summary>
    public void CreateTombstone()
    {
        Transform fallen = Players.Find(p => 0 == p.GetComponent<PartyComponent>().Party.NumLivingMembers);
        new GameObject("Tombstone").transform.position = (null != fallen ? fallen : GetActivePlayer()).position;
    }

    /// <summary>
    /// Puts a new monster of that class in the party's slot, with its object under the party's.
    /// </summary>
    public Creature AddMonsterToParty(PartyComponent party, MonsterClass type, int level, BattleSlot slot)
    {
        var monster = new Monster(type, level);
        party.Party.SetMember(slot, monster);
        monster.Object = new GameObject(monster.Name);
        monster.Object.transform.parent = party.transform;
        monster.Object.transform.localPosition = party.GetComponent<MonsterController>().PartyPosition(slot.Row, slot.Position);
        new GameObject("Sprite").AddComponent<Billboard>().transform.parent = monster.Object.transform;
        return monster;
    }
}
