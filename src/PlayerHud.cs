/*
 * Draws a party's screen on each GUI pass, stacking rows downward through NextLine. It shows each
 * member's HP and MP, then the status line, then the newest log lines. Outside battle it adds
 * move, turn, wait and map buttons that drive the PlayerController. In battle it adds skill and
 * item buttons only while the battle's active character belongs to this party, and sends the
 * chosen command to the BattleManager.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// A party's screen: its members, the log and its commands.
/// </summary>
public class PlayerHud : MonoBehaviour
{
    /// <summary>
    /// The number of the log's newest lines a screen shows.
    /// </summary>
    public const int LogLines = 3;
    /// <summary>
    /// Index order must match GridDirection, since index i is cast to a direction: Forward is North
    /// and Right is East.
    /// </summary>
    private static readonly string[] s_moves = { "Forward", "Right", "Back", "Left" };
    private float m_y;
    private Creature m_character;

    public Party Party
    {
        get { return GetComponent<PartyComponent>().Party; }
    }

    /// <summary>
    /// Drops the pending battle choice.
    /// </summary>
    public void Reset()
    {
        m_character = null;
    }

    void OnGUI()
    {
        // NextLine adds the height before it returns a row, so the first row sits at y 24, not 0.
        m_y = 0;
        foreach (var c in Party.ActiveMembers)
        {
            GUI.Label(NextLine(), string.Format("{0} HP {1}/{2} MP {3}/{4}", c.Name, c.Stats.HP, c.Stats.MaxHP, c.Stats.MP, c.Stats.MaxMP));
        }
        if (string.Empty != MessageLog.Status)
        {
            GUI.Label(NextLine(), MessageLog.Status);
        }
        var log = MessageLog.Messages;
        // With 5 messages, i runs from 2 to 4; with fewer than 3, it starts at 0.
        for (int i = Math.Max(0, log.Count - LogLines); i < log.Count; ++i)
        {
            GUI.Label(NextLine(), log[i].Text);
        }

        if (TurnManager.Instance.Mode != TurnManager.TurnModes.Battle)
        {
            // PlayerController's moves are relative to the facing: North steps forward.
            var pc = GetComponent<PlayerController>();
            for (int i = 0; i < s_moves.Length; ++i)
            {
                if (GUI.Button(NextLine(), s_moves[i]))
                {
                    pc.ActMove((GridDirection)i);
                }
            }
            if (GUI.Button(NextLine(), "Turn Left"))
            {
                pc.ActTurn(-1);
            }
            if (GUI.Button(NextLine(), "Turn Right"))
            {
                pc.ActTurn(1);
            }
            if (GUI.Button(NextLine(), "Wait"))
            {
                pc.ActIdle();
            }
            if (GUI.Button(NextLine(), "Map"))
            {
                // XOR with true flips the map on or off.
                GetComponent<MapUI>().enabled ^= true;
            }
        }
        else
        {
            BattleCommands(TurnManager.Instance.BattleManager);
        }
    }

    /// <summary>
    /// A button for each combat skill and usable item of the party's character whose turn it is.
    /// </summary>
    private void BattleCommands(BattleManager manager)
    {
        // A character of another party leaves m_character null, so no battle buttons are drawn.
        m_character = null != manager && null != manager.ActiveCharacter && manager.ActiveCharacter.Party == Party ? manager.ActiveCharacter : null;
        if (null == m_character)
        {
            return;
        }
        foreach (var skill in BattleManager.UsableSkills(m_character).ToList())
        {
            if (GUI.Button(NextLine(), skill.Name))
            {
                Reset();
                manager.Command(skill);
            }
        }
        // ToList is needed because a click removes the item from the inventory inside this loop.
        foreach (var item in Game.Inventory.OfType<UsableItem>().ToList())
        {
            if (GUI.Button(NextLine(), item.Name))
            {
                var use = ScriptableObject.CreateInstance<UseItemSkill>();
                use.Message = string.Empty;
                use.Item = item;
                Game.Inventory.Remove(item);
                Reset();
                manager.Command(use);
            }
        }
    }

    private Rect NextLine()
    {
        m_y += GameUI.ButtonHeight;
        // Rows are 4 × 64 = 256 pixels wide.
        return new Rect(0, m_y, 4 * GameUI.ButtonWidth, GameUI.ButtonHeight);
    }
}
