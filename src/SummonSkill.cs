using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// This skill summons monsters into the select party
/// </summary>
public class SummonSkill : Skill
{
    /// <summary>
    /// Gets or sets the action prefab
    /// </summary>
    public Transform Action;

    /// <summary>
    /// Gets or sets the modifier for the level of the creature
    /// </summary>
    public int LevelModifier;

    /// <summary>
    /// Gets or sets the type of the monster to summon
    /// </summary>
    public MonsterClass MonsterType;

    /// <summary>
    /// Gets or sets the number of monsters to summon
    /// </summary>
    public int MonsterCount = 1;

    /// <summary>
    /// Execute the skill
    /// </summary>
    /// <param name="skillLevel">Level of skill being executed</param>
    /// <param name="executor">Casting creature</param>
    /// <param name="targets">Target creatures</param>    
    public override void Execute(BattleManager manager, int skillLevel, Creature executor, System.Collections.Generic.List<Creature> targets)
    {
        // With no executor, the summon goes into the first enemy group; this needs a battle
        // manager.
        Transform partyObject;

        // Special case,ad-hoc: summon on the map
        if (null == executor)
        {
            partyObject = manager.EnemyObjects[0].transform;
        }
        else // Otherwise, summon in the party of the caller
        {
            partyObject = executor.Object.transform.parent;
        }

        PartyComponent party = partyObject.GetComponent<PartyComponent>();
        base.Execute(manager, skillLevel, executor, targets);

        for (int i = 0; i < MonsterCount; ++i)
        {
            // Each monster takes a fresh empty slot; once the party is full the remaining summons
            // are skipped without any message.
            BattleSlot slot = party.Party.FindEmptySlot();
            if (BattlePosition.None != slot.Position && BattleRow.None != slot.Row)
            {
                // Worked example: skill level 2 with LevelModifier -3 gives -1, raised to level 1.
                int level = Mathf.Max(1, skillLevel + LevelModifier);

                Creature summon = Dungeon.Instance.AddMonsterToParty(party, MonsterType, level, slot);
                manager.AddCreatureToBattle(summon);

                // The default text is only logged when no custom Message is set, so the two never
                // both appear.
                if (null != executor && string.Empty == Message)
                {
                    MessageLog.AddMessage(GameUI.FormatCreatureName(executor) + " summons " + summon.Name);
                }

                if (null != Action)
                {
                    SpawnAction(manager, executor, Action, summon);
                }
            }
        }
    }
}
