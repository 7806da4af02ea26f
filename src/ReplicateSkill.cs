using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// This skill creates a copy of the casting monster.
/// </summary>
public class ReplicateSkill : Skill
{
    /// <summary>
    /// Gets or sets the action prefab
    /// </summary>
    public Transform Action;

    /// <summary>
    /// Gets or sets the amount of monsters produced by a skill
    /// </summary>
    public int MonsterCount = 1;

    /// <summary>
    /// Execute the skill
    /// </summary>
    /// <param name="manager">The battle manager</param>
    /// <param name="skillLevel">Level of the skill</param>
    /// <param name="executor">Casting creature</param>
    /// <param name="target">Target creature</param>
    public override void Execute(BattleManager manager, int skillLevel, Creature executor, List<Creature> targets)
    {
        // The cast assumes the executor is a Monster; any other creature makes this throw.
        Monster monster = executor as Monster;
        MonsterClass type = monster.MonsterClass;

        // The copy goes into the caster's own party, found through the parent of its scene object.
        Transform partyObject = executor.Object.transform.parent;

        PartyComponent party = partyObject.GetComponent<PartyComponent>();

        for (int i = 0; i < MonsterCount; ++i)
        {
            // Each copy takes a fresh empty slot; when the party is full the slot has no position
            // or row and that copy is skipped.
            BattleSlot slot = party.Party.FindEmptySlot();
            if (BattlePosition.None != slot.Position && BattleRow.None != slot.Row)
            {
                // The skill message is sent once per copy that is actually placed, so a full party
                // sends none.
                base.Execute(manager, skillLevel, executor, targets);
                // A copy is spawned at the caster's total level, not at the skill level.
                Creature summon = Dungeon.Instance.AddMonsterToParty(party, type, executor.TotalLevel, slot);
                manager.AddCreatureToBattle(summon);

                MessageLog.AddMessage(GameUI.FormatCreatureName(executor) + " replicates!");

                if (null != Action)
                {
                    SpawnAction(manager, executor, Action, summon);
                }
            }
        }
    }
}
