using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Runs a battle: a timeline of waits, a queue of events and the actions of each side.
/// Enabled only while a battle runs.
/// </summary>
public class BattleManager : MonoBehaviour
{
    /// <summary>
    /// The weapon of a creature that holds none.
    /// </summary>
    public Weapon DefaultWeapon;

    /// <summary>
    /// The stage of the battle, set by skills.
    /// </summary>
    public int Stage;

    public List<GameObject> EnemyObjects = new List<GameObject>();
    public List<GameObject> PlayerObjects = new List<GameObject>();

    private TurnManager m_turnManager;
    private Dictionary<Creature, int> m_waits = new Dictionary<Creature, int>();
    private List<KeyValuePair<int, BattleEvent>> m_events = new List<KeyValuePair<int, BattleEvent>>();
    private List<GameObject> m_actions = new List<GameObject>();

    /// <summary>
    /// The character waiting for its party's command, or null.
    /// </summary>
    public Creature ActiveCharacter { get; private set; }

    /// <summary>
    /// True when an enemy group has a BossController.
    /// </summary>
    public bool BossBattle
    {
        get { return EnemyObjects.Any(e => null != e && null != e.GetComponent<BossController>()); }
    }

    public void BeginBattle(TurnManager turnManager, GameObject player, GameObject enemy, GameObject initiator)
    {
        m_turnManager = turnManager;
        m_waits.Clear();
        m_events.Clear();
        m_actions.Clear();
        PlayerObjects.Clear();
        EnemyObjects.Clear();
        ActiveCharacter = null;
        Stage = 0;
        AddPlayerToBattle(player, true, initiator == player ? 0 : 50);
        AddPlayerToBattle(enemy, false, initiator == enemy ? 0 : 50);
    }

    /// <summary>
    /// Puts each living member of the group on the timeline; playerSide says which side it joins.
    /// </summary>
    public void AddPlayerToBattle(GameObject player, bool playerSide, int delay)
    {
        (playerSide ? PlayerObjects : EnemyObjects).Add(player);
        foreach (var c in player.GetComponent<PartyComponent>().Party.LivingMembers)
        {
            m_waits[c] = delay;
        }
    }

    public void AddCreatureToBattle(Creature creature)
    {
        m_waits[creature] = 100;
    }

    /// <summary>
    /// The battle waits while the action lives.
    /// </summary>
    public void AddAction(GameObject action)
    {
        m_actions.Add(action);
    }

    /// <summary>
    /// Queues an event; events run in order of delay, equal delays in order of arrival.
    /// </summary>
    public void AddEvent(BattleEvent evt, int delay = 0)
    {
        int index = m_events.FindIndex(e => e.Key > delay);
        m_events.Insert(index < 0 ? m_events.Count : index, new KeyValuePair<int, BattleEvent>(delay, evt));
    }

    public void DelayCommand(Creature creature, int delay)
    {
        if (m_waits.ContainsKey(creature))
        {
            m_waits[creature] += delay;
        }
    }

    public List<Creature> SelectTarget(Creature creature, Skill skill)
    {
        return skill.SelectTargets(this, creature, skill.GetTargeting(creature), m_waits.Keys.ToList());
    }

    /// <summary>
    /// A living opponent of the executor.
    /// </summary>
    public Creature SelectDefaultTarget(Creature executor)
    {
        var opponents = OnSide(PlayerObjects, executor) ? EnemyObjects : PlayerObjects;
        return m_waits.Keys.Where(c => CreatureStatus.Alive == c.Status && OnSide(opponents, c)).FromArray();
    }

    private static bool OnSide(List<GameObject> side, Creature creature)
    {
        return side.Any(o => null != o && o.GetComponent<PartyComponent>().Party == creature.Party);
    }

    /// <summary>
    /// The active character uses a skill; called by its party's HUD.
    /// </summary>
    public void Command(Skill skill)
    {
        Creature c = ActiveCharacter;
        ActiveCharacter = null;
        Act(c, skill);
    }

    void Update()
    {
        if (m_events.Count > 0)
        {
            var evt = m_events[0].Value;
            m_events.RemoveAt(0);
            evt.Run(this);
            return;
        }

        m_actions.RemoveAll(a => null == a);
        if (m_actions.Count > 0 || null != ActiveCharacter)
        {
            return;
        }

        bool playersAlive = SideAlive(PlayerObjects);
        if (!playersAlive || !SideAlive(EnemyObjects))
        {
            MessageLog.ClearStatus();
            m_turnManager.BattleOver(playersAlive);
            return;
        }

        var living = m_waits.Keys.Where(c => CreatureStatus.Alive == c.Status).ToList();
        Creature next = living.OrderBy(c => m_waits[c]).First();
        int elapsed = m_waits[next];
        foreach (var c in living)
        {
            m_waits[c] -= elapsed;
        }

        MessageLog.Status = GameUI.FormatCreatureName(next);
        if (next is Character)
        {
            var party = PlayerObjects.Find(p => p.GetComponent<PartyComponent>().Party == next.Party);
            if (!party.GetComponent<PlayerHud>().enabled)
            {
                m_turnManager.SetFocusPlayer(party.transform);
            }
            ActiveCharacter = next;
        }
        else
        {
            Act(next, UsableSkills(next).FromArray());
        }
    }

    /// <summary>
    /// The creature's combat skills that it can use now.
    /// </summary>
    public static IEnumerable<Skill> UsableSkills(Creature creature)
    {
        return creature.Skills.Where(s => SkillType.Adventure != s.Type && !(s is PassiveSkill) && s.CanExecute(creature));
    }

    private bool SideAlive(List<GameObject> side)
    {
        return side.Any(o => null != o && o.GetComponent<PartyComponent>().Party.NumLivingMembers > 0);
    }

    /// <summary>
    /// The creature uses the skill (or only waits without one), then its buffs tick.
    /// </summary>
    private void Act(Creature creature, Skill skill)
    {
        if (null != skill)
        {
            var targets = SelectTarget(creature, skill);
            skill.PreExecute(this, creature.TotalLevel, creature, targets);
            AddEvent(new BattleEventSkill(creature, targets, skill));
        }
        m_waits[creature] = 100;

        foreach (var buff in creature.Buffs.Where(b => !b.Ended))
        {
            if (null != buff.StatusSkill && null != buff.StatusExecutor)
            {
                AddEvent(new BattleEventSkill(buff.StatusExecutor, SelectTarget(creature, buff.StatusSkill), buff.StatusSkill));
            }
            if (--buff.Duration <= 0)
            {
                buff.End(creature);
            }
        }
    }
}
