using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// This class contains all information about a skill
/// </summary>
[Serializable]
public class Skill : ScriptableObject
{
    /// <summary>
    /// The level of the skill
    /// </summary>
    public int Level = -1;

    /// <summary>
    /// Gets or sets the skill category
    /// </summary>
    public SkillCategory Category;

    /// <summary>
    /// Gets or sets the skill response
    /// </summary>
    public SkillResponse Response = SkillResponse.Flash;

    /// <summary>
    /// Gets the skill type
    /// </summary>
    public SkillType Type = SkillType.CombatAndAdventure;

    /// <summary>
    /// Gets or sets the description of the skill
    /// </summary>
    public string Description;

    /// <summary>
    /// Gets or sets if the skill is learnable
    /// </summary>
    public bool IsLearnable;

    /// <summary>
    /// Gets or sets if the skill is a status effect (hides stats, etc)
    /// </summary>
    public bool IsStatus;

    /// <summary>
    /// Gets the status effect text
    /// </summary>
    public StatusEffects StatusEffects;

    /// <summary>
    /// Gets or sets the previous skill, if any
    /// </summary>
    public Skill Previous;

    /// <summary>
    /// Gets or sets the list of requirements to learn this Skill
    /// </summary>
    public List<Skill> Requirements;

    /// <summary>
    /// Gets or sets the MP Cost of the skill
    /// </summary>
    public int MpCost;

    /// <summary>
    /// Gets or sets the targeting of the skill
    /// </summary>
    public SkillTargetingMode Targeting;

    /// <summary>
    /// Gets or sets if the skill is silent (no log messages)
    /// </summary>
    public bool Silent;

    /// <summary>
    /// Gets or sets the default message to send when the skill is executed
    /// </summary>
    public string Message;

    /// <summary>
    /// Gets or sets the delay of the message
    /// </summary>
    public int MessageDelay = -100;

    /// <summary>
    /// Gets or sets the color of the message
    /// </summary>
    public Color MessageColor = Color.white;

    /// <summary>
    /// Gets the skill name
    /// </summary>
    public virtual string Name
    {
        // The name comes from the asset name of the ScriptableObject, so renaming the asset
        // renames the skill.
        get
        {
            return base.name;
        }
    }

    /// <summary>
    /// Gets the actual targeting mode to use
    /// </summary>
    /// <param name="executor">Casting creature</param>
    /// <returns>The targeting mode</returns>
    public virtual SkillTargetingMode GetTargeting(Creature executor)
    {
        return Targeting;
    }

    /// <summary>
    /// Gets the actual cost, including any adjustments from traits, etc
    /// </summary>
    /// <param name="executor">Casting creature</param>
    /// <returns>The updated skill cost</returns>
    public virtual int GetMpCost(Creature executor)
    {
        int cost = MpCost;

        // Apply magic skill adjustments
        if (null != executor && (SkillCategory.None != (Category & ~SkillCategory.Healing)))
        {
            // The trait is found by a name that contains "Magic Affinity"; renaming that asset
            // turns the discount off.
            PassiveMagicSkill skill = executor.Skills.Find(s => s.Name.Contains("Magic Affinity")) as PassiveMagicSkill;
            if (null != skill)
            {
                // Worked example: cost 10 at 25 percent gives 2; cost 3 at 25 percent gives 0,
                // raised to 1, so the cost becomes 2.
                int adjust = (cost * skill.MagicPercent) / 100;
                adjust = Mathf.Max(1, adjust);
                // The discounted cost is never below 1 (a free skill stays free), and it is never
                // above the base cost.
                cost = Mathf.Clamp(cost - adjust, Mathf.Min(1, cost), cost);
            }
        }

        return cost;
    }

    /// <summary>
    /// Gets the full description of the skill
    /// </summary>
    /// <param name="executor">Executing character</param>
    /// <returns>The full description of the skill</returns>
    public virtual string GetFullDescription(Creature executor)
    {
        return Description;
    }

    /// <summary>
    /// Gets the short (single-line) description of the skill
    /// </summary>
    /// <param name="executor">The creature who triggered the skill (or null)</param>
    /// <returns>The short description</returns>
    public virtual string GetDescriptionSuffix(Creature executor)
    {
        return string.Empty;
    }

    /// <summary>
    /// Determine if the skill can be executed
    /// </summary>
    /// <param name="executor">Casting creature</param>
    /// <returns>True if the skill can be executed, false if not</returns>
    public virtual bool CanExecute(Creature executor)
    {
        // With no executor, such as an item use, there is no MP to check.
        if (null == executor)
        {
            return true;
        }

        return executor.Stats.MP >= GetMpCost(executor);
    }

    /// <summary>
    /// Determine if the skill can target a specific creature
    /// </summary>
    /// <param name="target">Target creature</param>
    /// <returns>True if the skill can target, false if not</returns>
    public virtual bool CanTarget(Creature target)
    {
        return target.Status == CreatureStatus.Alive;
    }

    /// <summary>
    /// Apply costs for skill
    /// </summary>
    /// <param name="manager">Battle manager</param>
    /// <param name="skillLevel">Level of skill being executed</param>
    /// <param name="executor">Casting creature</param>
    /// <param name="target">Target creature</param> 
    public virtual void PreExecute(BattleManager manager, int skillLevel, Creature executor, List<Creature> targets)
    {
        if (null != executor)
        {
            executor.Stats.MP -= GetMpCost(executor);
        }
    }

    /// <summary>
    /// Helper function to format message strings
    /// </summary>
    /// <param name="msg">The message to format</param>
    /// <param name="executor">The creature executing the skill (may be null)</param>
    /// <param name="target">The creature being targeted (may be null)</param>
    /// <returns>The fomatted message</returns>
    protected string FormatMessageString(string msg, Creature executor, Creature target)
    {
        // A message naming the character with no executor is dropped entirely, so nothing is
        // logged.
        if (msg.Contains("{Character}"))
        {
            if (null != executor)
            {
                msg = msg.Replace("{Character}", GameUI.FormatCreatureName(executor));
            }
            else
            {
                msg = string.Empty;
            }
        }

        // With no target, any "{Target}" text is left in the message unchanged.
        if (null != target)
        {
            msg = msg.Replace("{Target}", GameUI.FormatCreatureName(target));
        }

        return msg;
    }

    /// <summary>
    /// Helper function for formatting the message
    /// </summary>
    /// <param name="manager">The battle manager</param>
    /// <param name="executor">The executing creature</param>
    /// <param name="target">The target creature</param>
    private void FormatMessage(BattleManager manager, Creature executor, Creature target)
    {
        string msg = FormatMessageString(Message, executor, target);

        // If the message isnt empty
        if (string.Empty != msg)
        {
            // If were not in battle
            if (null == manager)
            {
                // Just add a message
                MessageLog.AddMessage(msg, MessageColor);
            }
            else
            {
                // Otherwise create battle message
                manager.AddEvent(new BattleEventMessage(executor, msg, MessageColor), MessageDelay);
            }
        }
    }

    /// <summary>
    /// Helper function to send the skill message
    /// </summary>
    /// <param name="manager">Battle manager</param>
    /// <param name="skillLevel">Level of skill being executed</param>
    /// <param name="executor">Casting creature</param>
    /// <param name="targets">Target creature</param> 
    public void SkillMessage(BattleManager manager, int skillLevel, Creature executor, List<Creature> targets)
    {
        // A null Message is not equal to empty, so Contains on the next line would throw for it.
        if (string.Empty != Message)
        {
            // Add one message per target if the message names the target
            bool hasTarget = Message.Contains("{Target}");
            // Without a target placeholder the message is sent once, no matter how many targets
            // there are.
            if (!hasTarget)
            {
                FormatMessage(manager, executor, null);
            }
            else
            {
                // An empty target list sends no message at all.
                foreach (Creature target in targets)
                {
                    FormatMessage(manager, executor, target);
                }
            }
        }
    }

    /// <summary>
    /// Execute the skill
    /// </summary>
    /// <param name="manager">Battle manager</param>
    /// <param name="skillLevel">Level of skill being executed</param>
    /// <param name="executor">Casting creature</param>
    /// <param name="targets">Target creatures</param>    
    public virtual void Execute(BattleManager manager, int skillLevel, Creature executor, List<Creature> targets)
    {
        SkillMessage(manager, skillLevel, executor, targets);
    }

    /// <summary>
    /// Spawn a battle action
    /// </summary>
    /// <param name="manager">The battle manager</param>
    /// <param name="executor">The casting creature</param>
    /// <param name="effect">The effect (if any)</param>    
    /// <param name="targets">The targets of the effect</param>
    protected void SpawnAction(BattleManager manager, Creature executor, Transform effect, Creature target)
    {
        // Effects are only spawned in adventure mode, so in any other mode nothing visual is
        // shown.
        if (Game.CurrentMode != GameMode.Adventure)
        {
            return;
        }

        // Grab information about the action
        BattleActionTarget actionTarget = effect.GetComponent<BattleAction>().ActionTarget;

        Transform player = Dungeon.Instance.GetActivePlayer();
        Vector3 location;
        Quaternion direction = player.rotation;

        // Effects aimed at the screen or at a character are placed absolutely; effects aimed at a
        // monster are offset from the prefab's own position.
        bool keepRotation = actionTarget == BattleActionTarget.Screen || target is Character;
        bool spawn = true;

        // Calculate current location
        if (actionTarget == BattleActionTarget.Screen)      // If were targeting the screen
        {
            // Move in front of the player
            location = player.position + (player.forward * 0.3f);
            location.y = Camera.main.transform.position.y;
        }
        else if (target is Character) // Otherwise, if were targeting a character
        {
            // Move in front of the character
            location = player.position + (player.forward * 0.3f);
            // Outside battle the effect sits on the player instead of in front of them.
            if (null == manager)
            {
                location = player.position;
            }

            location.y = Camera.main.transform.position.y;
        }
        else    // Otherwise, were targeting a monster
        {
            // Monster effects are always treated as ground targeted, so their height is set to
            // zero further down.
            actionTarget = BattleActionTarget.TargetGround;

            // Move to the monster
            location = target.Object.transform.GetChild(0).position;

            // Calculate a little back from the enemy
            location -= (player.forward * 0.05f);
        }

        // If were valid to use
        if (spawn)
        {
            // Instantiate the action
            Transform instance = UnityEngine.Object.Instantiate(effect) as Transform;

            // Set the height to slightly above the ground
            if (actionTarget == BattleActionTarget.TargetGround || actionTarget == BattleActionTarget.TargetGroundOnly)
            {
                // Ground targeted effects go to height zero.
                location.y = 0.0f;
            }
            
            // Set the position
            if (keepRotation)
            {
                instance.position = location;
            }
            else
            {
                instance.position += location;
            }

            instance.rotation = direction;

            // Make sure the components are valid
            BattleAction action = instance.gameObject.GetComponent<BattleAction>();
            if (null == action)
            {
                // The prefab was checked above, so this only fails if the spawned copy lost its
                // component.
                Debug.LogError("Battle: Invalid Action " + ToString());
            }
            else
            {
                // Set the battle manager
                action.Manager = manager;

                List<Creature> targets = new List<Creature>();
                targets.Add(target);
                action.Initialize(executor, targets);

                // Outside battle the action is initialized but not registered with any manager.
                if (null != manager)
                {
                    manager.AddAction(action.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Helper function to select the list of target creatures, based on the anticipated targeting mode
    /// </summary>
    /// <param name="manager">Battle manager</param>
    /// <param name="executor">Casting creature</param>
    /// <param name="targeting">Targeting mode</param>
    /// <param name="allTargets">List of all targets</param>
    /// <returns></returns>
    public List<Creature> SelectTargets(BattleManager manager, Creature executor, SkillTargetingMode targeting, List<Creature> allTargets)
    {
        List<Creature> targets = new List<Creature>();
        // Friend targeting is narrowed to the executor alone here.
        if (targeting == SkillTargetingMode.Self || targeting == SkillTargetingMode.Friend)
        {
            targets.Add(executor);
        }
        else if ((targeting & SkillTargetingMode.All) == SkillTargetingMode.All)
        {
            // For the All modes the executor is included when friends are targeted, and dead
            // creatures are not filtered out.
            foreach (Creature creature in allTargets)
            {
                // If were targeting just enemies
                if ((targeting & SkillTargetingMode.Enemy) == SkillTargetingMode.Enemy)
                {
                    // If not in the same party
                    if (executor.Party != creature.Party)
                    {
                        targets.Add(creature);
                    }
                }
                else // Otherwise, we are targeting friends
                {
                    // If were in the same party
                    if (executor.Party == creature.Party)
                    {
                        targets.Add(creature);
                    }
                }
            }
        }
        else if ((targeting & SkillTargetingMode.Random) == SkillTargetingMode.Random)
        {
            // List of allowed creatures
            if ((targeting & SkillTargetingMode.Enemy) == SkillTargetingMode.Enemy)
            {
                // Random enemy picks include dead creatures; this uses FromArray on the filtered
                // list.
                IEnumerable<Creature> list = allTargets.Where((Creature c) => c.Party != executor.Party);
                targets.Add(list.FromArray());
            }
            else // Otherwise, a random living member of the executor's party
            {
                // A random ally is drawn only from living members.
                targets.Add(executor.Party.LivingMembers.FromArray());
            }
        }
        else
        {
            // Any other mode falls back to the manager's default target, so manager must not be
            // null here.
            targets.Add(manager.SelectDefaultTarget(executor));
        }

        return targets;
    }

    /// <summary>
    /// This method gets called after a creature has attacked, and is only usable with an on defend skill
    /// </summary>
    /// <param name="target">The creature who is defending</param>
    /// <param name="attacker">The creature who is attacking</param>
    /// <param name="result">Result of the attack</param>
    public virtual void HandlePostAttack(BattleManager manager, Creature target, Creature attacker, AttackResult result)
    {
    }

    /// <summary>
    /// This is loaded once and cached for the whole session; assets added later are not seen.
    /// </summary>
    private static Skill[] s_skills = null;

    /// <summary>
    /// Gets the list of all skills in the game
    /// </summary>
    /// <returns>List of all skills in the game</returns>
    public static Skill[] GetSkills()
    {
        if (null == s_skills)
        {
            // The cast keeps only Skill assets; anything else in the folder would become null.
            s_skills = Array.ConvertAll(Resources.LoadAll("Skills", typeof(Skill)), o => o as Skill);
        }

        return s_skills;
    }

    private static Skill[] s_traits = null;

    /// <summary>
    /// Gets the list of all traits
    /// </summary>
    /// <returns>List of all traits</returns>
    public static Skill[] GetTraits()
    {
        if (null == s_traits)
        {
            // The traits folder is a subfolder of "Skills", so traits also appear in GetSkills.
            s_traits = Array.ConvertAll(Resources.LoadAll("Skills/Traits", typeof(Skill)), o => o as Skill);
        }

        return s_traits;
    }
}

/// <summary>
/// What a skill does.
/// </summary>
[Flags]
public enum SkillCategory
{
    None = 0,
    Healing = 2,
    Magic = 4,
}

/// <summary>
/// How the screen answers a skill.
/// </summary>
public enum SkillResponse
{
    None,
    Flash,
}

/// <summary>
/// Where a skill can be used.
/// </summary>
public enum SkillType
{
    Combat,
    Adventure,
    CombatAndAdventure,
}

/// <summary>
/// Whom a skill targets.
/// </summary>
[Flags]
public enum SkillTargetingMode
{
    None = 0,
    Self = 1,
    Friend = 2,
    Enemy = 4,
    All = 8,
    Random = 16,
}
