using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a battle: a timeline of waits, a queue of events and the actions of each side.
/// </summary>
public class BattleManager : MonoBehaviour
{
    public Weapon DefaultWeapon;
    public int Stage;
    public List<GameObject> EnemyObjects = new List<GameObject>();
    public List<GameObject> PlayerObjects = new List<GameObject>();

    public bool BossBattle
    {
        get { throw new NotImplementedException(); }
    }

    public void BeginBattle(TurnManager turnManager, GameObject player, GameObject enemy, GameObject initiator)
    {
        throw new NotImplementedException();
    }

    public void AddPlayerToBattle(GameObject player, bool playerSide, int delay)
    {
        throw new NotImplementedException();
    }

    public void AddCreatureToBattle(Creature creature)
    {
        throw new NotImplementedException();
    }

    public void AddAction(GameObject action)
    {
        throw new NotImplementedException();
    }

    public void AddEvent(BattleEvent evt, int delay = 0)
    {
        throw new NotImplementedException();
    }

    public void DelayCommand(Creature creature, int delay)
    {
        throw new NotImplementedException();
    }

    public List<Creature> SelectTarget(Creature creature, Skill skill)
    {
        throw new NotImplementedException();
    }

    public Creature SelectDefaultTarget(Creature executor)
    {
        throw new NotImplementedException();
    }
}
