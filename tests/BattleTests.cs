/*
 * Checks dungeon battles: when they start, who acts first, how monster groups and parties join,
 * and what skills, rewards and defeats do to state. Only builds the dungeon, deactivates every
 * monster group except the named one, and moves that group with Put. Put sets both the grid cell
 * and the scene transform, so no movement animation is needed. Battle builds on Only, placing the
 * group at (1, 2) facing South and waiting one turn, then returns the BattleManager that turn
 * created. Several tests change loaded Resources assets, such as monster HP, drop rates or skill
 * chances, to make random outcomes certain.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : TestScene
{
    private static void Act(string caption, int frames = 60)
    {
        Host.Click(caption);
        Host.Run(frames);
    }

    private static GameObject Put(string name, int x, int y, GridDirection dir)
    {
        var g = GameObject.Find(name);
        var gt = g.GetComponent<GridTransform>();
        gt.Position = new Point(x, y);
        gt.Direction = dir;
        // Setting only the grid position would leave the model where it was, so the transform is
        // set too and the scene matches at once.
        g.transform.position = new Vector3(x, 0, y);
        g.transform.rotation = GridTransform.DirectionToQuaternion(dir);
        return g;
    }

    // The dungeon with one monster group, at (x, y) facing dir; the other groups are taken out.
    private static GameObject Only(string group, int x, int y, GridDirection dir)
    {
        Program.BuildDungeon();
        foreach (var name in new[] { "Monsters 1", "Monsters 2", "Monsters 3" }.Where(n => n != group))
        {
            GameObject.Find(name).SetActive(false);
        }
        return Put(group, x, y, dir);
    }

    private static Party PartyOf(string name)
    {
        return GameObject.Find(name).GetComponent<PartyComponent>().Party;
    }

    // A battle that Party 1 starts against the group in front of it.
    private static BattleManager Battle(string group)
    {
        Only(group, 1, 2, GridDirection.South);
        Act("Wait");
        return TurnManager.Instance.BattleManager;
    }

    [Fact]
    public void BattleStartsWhenEitherSideFacesTheOtherButNotThroughAWall()
    {
        // Party 1 faces the adjacent group, but with a wall between them the mode stays Adventure.
        Only("Monsters 1", 1, 3, GridDirection.South);
        Put("Party 1", 1, 2, GridDirection.North);
        Act("Wait");
        Assert.Equal(TurnManager.TurnModes.Adventure, TurnManager.Instance.Mode);

        // From (0, 3) facing East, the party faces the group, whose South-facing back is turned.
        // The party starts the fight, so a Party 1 member is active and no Slime has spoken yet.
        Put("Party 1", 0, 3, GridDirection.East);
        Act("Wait");
        var battle = TurnManager.Instance.BattleManager;
        Assert.Equal(new[] { "Monsters 1" }, battle.EnemyObjects.Select(o => o.name));
        Assert.Same(PartyOf("Party 1"), battle.ActiveCharacter.Party);
        Assert.DoesNotContain(MessageLog.Messages, m => m.Text.StartsWith("Slime"));
    }

    [Fact]
    public void MonstersThatStartTheBattleActFirst()
    {
        // The group starts the battle facing East, so a Slime has acted by the end of that one
        // turn.
        Only("Monsters 1", 0, 1, GridDirection.East);
        Act("Wait");
        Assert.Contains(MessageLog.Messages, m => m.Text.StartsWith("Slime"));
        Assert.NotNull(TurnManager.Instance.BattleManager.ActiveCharacter);
    }

    [Fact]
    public void SmallGroupSidelinesAPartyWhichRejoinsTheNextSmallBattle()
    {
        Resources.Load<MonsterClass>("Monsters/Goblin Shaman").BaseStats.MaxHP = 999;
        Only("Monsters 2", 1, 2, GridDirection.South);
        // After the turn no battle is running: Party 1 is set aside with its controller disabled,
        // and Party 2 becomes the active player.
        Act("Wait");
        Assert.Equal(TurnManager.TurnModes.Adventure, TurnManager.Instance.Mode);
        Assert.False(GameObject.Find("Party 1").GetComponent<PlayerController>().enabled);
        Assert.Equal("Party 2", Dungeon.Instance.GetActivePlayer().name);

        // Moving the group to (2, 2) starts a new battle that both parties join, Party 2 first,
        // and Party 1's controller is enabled again.
        Put("Monsters 2", 2, 2, GridDirection.South);
        Act("Wait");
        var battle = TurnManager.Instance.BattleManager;
        Assert.Equal(new[] { "Party 2", "Party 1" }, battle.PlayerObjects.Select(o => o.name));
        Assert.True(GameObject.Find("Party 1").GetComponent<PlayerController>().enabled);
        var hero = PartyOf("Party 1").Members[0];
        // Twenty tries are made because default targeting may vary; every pick must be a monster,
        // never an ally.
        Assert.All(Enumerable.Range(0, 20), i => Assert.IsType<Monster>(battle.SelectDefaultTarget(hero)));
        // Attacks are issued, up to six, until a Party 1 member is the active character. Party 1
        // must then also be the dungeon's active player.
        for (int i = 0; i < 6 && (null == battle.ActiveCharacter || battle.ActiveCharacter.Party != hero.Party); ++i)
        {
            Act("Attack", 20);
        }
        Assert.Same(hero.Party, battle.ActiveCharacter.Party);
        Assert.Equal("Party 1", Dungeon.Instance.GetActivePlayer().name);
    }

    [Fact]
    public void HudCommandsWinTheBattleAndOkGivesTheReward()
    {
        Game.Inventory.Add(Resources.Load<Item>("Items/Mana Potion"));
        var slime = Resources.Load<MonsterClass>("Monsters/Slime");
        // A drop rate per level of 1, with the potion at rate 1 and the sword at rate 0, makes the
        // drops certain.
        slime.ItemDropRatePerLevel = 1;
        slime.DroppableItems.Add(new DroppableItem() { Item = Resources.Load<Item>("Items/Mana Potion"), DropRate = 1 });
        slime.DroppableItems.Add(new DroppableItem() { Item = Resources.Load<Item>("Items/Long Sword"), DropRate = 0 });
        Battle("Monsters 1");
        var party = PartyOf("Party 1");
        var slimes = PartyOf("Monsters 1");
        Assert.Contains("[Attack]", Host.Screen);
        Assert.Contains("[Mana Potion]", Host.Screen);
        // The inventory potion shows as a HUD button, and using it removes it from the inventory.
        Act("Mana Potion");
        Assert.Empty(Game.Inventory);

        // Attacks continue until the mode leaves Battle, capped at 100 rounds.
        for (int i = 0; i < 100 && TurnManager.TurnModes.Battle == TurnManager.Instance.Mode; ++i)
        {
            Act("Attack", 20);
        }
        Assert.Contains(Host.Screen, l => l.Contains("Victory!"));
        Act("Ok");
        // Each slime drops a random item and the potion, never the sword.
        Assert.Equal(2 * slimes.ActiveMembers.Count(), Game.Inventory.Count);
        Assert.DoesNotContain(Game.Inventory, i => "Long Sword" == i.Name);
        Assert.True(Game.World.Resources.Gold > 0);
        Assert.All(party.ActiveMembers, c => Assert.Equal(1, ((Character)c).Info.Values["Victories"]));
        Assert.Contains(party.LivingMembers, c => ((Character)c).XP > 0);
        Assert.Null(GameObject.Find("Monsters 1"));
        // The short swords stay equipped; dropped items go to the inventory.
        Assert.All(party.ActiveMembers, c => Assert.Equal("Short Sword", c.Equipment.GetItem(EquipmentSlots.MainHand).Name));
    }

    [Fact]
    public void BeatingTheBossRemovesItOnceAndTheTurnGoesOn()
    {
        Battle("Monsters 3");
        // Leaving the boss at 1 HP lets the first landed hit end the fight.
        PartyOf("Monsters 3").Members[0].Stats.HP = 1;
        for (int i = 0; i < 20 && TurnManager.TurnModes.Battle == TurnManager.Instance.Mode; ++i)
        {
            Act("Attack", 20);
        }
        Host.Run(5);
        Assert.Null(GameObject.Find("Monsters 3"));
        Assert.All(PartyOf("Party 1").ActiveMembers, c => Assert.Equal(1, ((Character)c).Info.Values["Victories"]));
        // Party 1 ends in (1, 2), the cell Battle gave the boss, so the removed boss no longer
        // blocks it.
        Act("Forward");
        Assert.Equal(new Point(1, 2), GameObject.Find("Party 1").GetComponent<GridTransform>().Position);
    }

    [Fact]
    public void EventsRunInDelayOrderAndAnEffectHoldsTheBattle()
    {
        var battle = Battle("Monsters 1");
        foreach (var text in new[] { "late", "early", "later" })
        {
            // The -100 delay puts early ahead. Late and later share delay 5 and keep the order
            // they were added.
            battle.AddEvent(new BattleEventMessage(null, text, Color.white), "early" == text ? -100 : 5);
        }
        Host.Run(3);
        Assert.Equal(new[] { "early", "late", "later" }, MessageLog.Messages.Skip(MessageLog.Messages.Count - 3).Select(m => m.Text));

        // A Flash effect added as a battle action holds the next command. Ten frames later no one
        // is active, and thirty more frames let the battle go on.
        battle.AddAction(Object.Instantiate(Resources.Load<GameObject>("Effects/Flash")));
        battle.Command(Resources.Load<Skill>("Skills/Attack"));
        Host.Run(10);
        Assert.Null(battle.ActiveCharacter);
        Host.Run(30);
        Assert.NotNull(battle.ActiveCharacter);
    }

    [Fact]
    public void LosingToTheBossEndsTheAdventure()
    {
        Battle("Monsters 3");
        // The boss model sits at local (0, 0, 0.1) inside its group object.
        Assert.Equal(new Vector3(0, 0, 0.1f), PartyOf("Monsters 3").Members[0].Object.transform.localPosition);
        var party = PartyOf("Party 1");
        var members = party.ActiveMembers.Cast<Character>().ToList();
        // Every hero is left at 1 HP. The loop stops once the game mode leaves Adventure.
        members.ForEach(c => c.Stats.HP = 1);
        for (int i = 0; i < 50 && GameMode.Adventure == Game.CurrentMode; ++i)
        {
            Act("Attack", 20);
        }
        Assert.All(members, c => Assert.Equal(1, c.Info.Values["Defeats"]));
        // A defeat counts one loss and heals each hero to full. It also moves the heroes into the
        // first town and empties the party.
        Assert.All(members, c => Assert.Equal(c.Stats.MaxHP, c.Stats.HP));
        Assert.Equal(GameMode.World, Game.CurrentMode);
        Assert.Equal(members.Cast<Creature>(), Game.World.Towns[0].Heroes);
        Assert.Empty(party.ActiveMembers);
    }

    [Fact]
    public void GiveRewardSplitsXpRoundingUpAndShowsTheLevelUp()
    {
        Program.BuildDungeon();
        Host.Run(1);
        var members = PartyOf("Party 1").ActiveMembers.Cast<Character>().ToList();
        // Worked split: 9 XP over the two living members (member 1 is dead) rounds 4.5 up to 5.
        // Member 0's modifier of 150 gives 150 * 5 / 100 = 7. Member 2 gets 7 if it shares that
        // class, else 5.
        members[0].Class.XpModifier = 150;
        members[1].Status = CreatureStatus.Dead;
        // Member 2 starts 5 XP short of the next level, so its share reaches level 2 once the
        // reward dialog is closed with Ok.
        members[2].XP = members[2].NextLevelXP - 5;
        TurnManager.Instance.GiveReward(new TownResources() { Gold = 10 }, new List<Item>(), 9, false);

        Assert.Equal(members[0].Class == members[2].Class ? 7 : 5, members[2].XP - (members[2].NextLevelXP - 5));
        Assert.Equal(members[0].Class.XpModifier * 5 / 100, members[0].XP);
        Assert.Equal(0, members[1].XP);
        Assert.All(PartyOf("Party 2").ActiveMembers, c => Assert.Equal(0, ((Character)c).XP));
        // Fame is 2 after this reward and 4 after the next.
        Assert.Equal(2, Game.Fame);
        Assert.Equal(10, Dungeon.Instance.Treasure.Resources.Gold);
        Host.Run(1);
        Act("Ok");
        Assert.Equal(2, members[2].Level);

        // Without a dungeon and its parties the reward still ends with its fame.
        Dungeon.Instance.Players.ForEach(p => Object.Destroy(p.gameObject));
        Object.Destroy(Dungeon.Instance.gameObject);
        // One frame lets the Destroy calls take effect before the second reward runs.
        Host.Frame();
        TurnManager.Instance.GiveReward(new TownResources() { Gold = 5 }, null, 8, true);
        Assert.Equal(4, Game.Fame);
    }

    /// <summary>
    /// Builds the target list that Execute takes from any number of creatures.
    /// </summary>
    private static List<Creature> L(params Creature[] c)
    {
        return c.ToList();
    }

    [Fact]
    public void WeaponSkillFallsBackToFistsScoresMasteryCriticalsAndRedirects()
    {
        var battle = Battle("Monsters 1");
        var slimes = PartyOf("Monsters 1").ActiveMembers.ToList();
        var warrior = Character.CreateRandomPlayer(1, new List<CharacterClass> { Resources.Load<CharacterClass>("Classes/Warrior") });
        PartyOf("Party 1").Add(warrior);
        var fists = Resources.Load<WeaponClass>("Items/Classes/Unarmed");
        var sword = Resources.Load<Weapon>("Items/Short Sword");
        // A miss chance of zero on both fists and sword makes every attack land.
        fists.Miss = sword.WeaponClass.Miss = 0;
        var attack = Resources.Load<Skill>("Skills/Attack");

        attack.Execute(battle, 1, warrior, L(slimes[0]));
        // Unarmed damage is the warrior's attack plus the fists' attack, less the slime's defense.
        Assert.Equal(slimes[0].Stats.MaxHP - (warrior.Stats.Attack + fists.Attack - slimes[0].Stats.Defense), slimes[0].Stats.HP);

        // A critical chance of 1 forces a critical once the sword is in the main hand.
        Resources.Load<WeaponMasterySkill>("Skills/Sword Mastery").CriticalChance = 1;
        warrior.Equipment.SetItem(EquipmentSlots.MainHand, sword);
        // The first slime is dead, so the attack aimed at it lands on the second slime instead.
        slimes[0].Status = CreatureStatus.Dead;
        attack.Execute(battle, 1, warrior, L(slimes[0]));
        Assert.True(slimes[1].Stats.HP < slimes[1].Stats.MaxHP);
        Assert.Contains(MessageLog.Messages, m => "Critical hit!" == m.Text);
        // The critical hit shakes the camera for 0.5.
        Assert.Equal(0.5f, Camera.main.GetComponent<CameraShake>().Duration);
    }

    [Fact]
    public void ReplicateAndSummonFillFreeSlotsAndJoinTheBattle()
    {
        var battle = Battle("Monsters 1");
        var slime = PartyOf("Monsters 1").Members[0];
        var all = ScriptableObject.CreateInstance<Skill>();
        all.Targeting = SkillTargetingMode.All | SkillTargetingMode.Enemy;
        var hero = PartyOf("Party 1").Members[0];

        // Split adds slimes to the group, so an All-Enemy skill then reaches three targets.
        Resources.Load<Skill>("Skills/Split").Execute(battle, 1, slime, L(slime));
        Assert.Equal(3, battle.SelectTarget(hero, all).Count);
        var summon = Resources.Load<SummonSkill>("Skills/Call Slime");
        // Five are asked for, but the group ends at six active members, three more than before.
        summon.MonsterCount = 5;
        // {Character} is filled in with the caster's name, and after five frames the message is
        // logged exactly once.
        summon.Message = "{Character} calls for help";
        summon.Execute(battle, 1, slime, L(slime));
        Assert.Equal(6, PartyOf("Monsters 1").ActiveMembers.Count());
        Host.Run(5);
        Assert.Single(MessageLog.Messages, m => m.Text.EndsWith("calls for help"));
        Assert.Equal(6, battle.SelectTarget(hero, all).Count);
        // Every monster, old and new, is parented to the group object.
        Assert.All(PartyOf("Monsters 1").ActiveMembers, m => Assert.Same(GameObject.Find("Monsters 1").transform, m.Object.transform.parent));
    }

    [Fact]
    public void SupportSkillsRestoreStageBuffAndUseItems()
    {
        Resources.Load<MonsterClass>("Monsters/Slime").BaseStats.MaxHP = 999;
        var battle = Battle("Monsters 1");
        var hero = PartyOf("Party 1").Members[0];
        var slime = PartyOf("Monsters 1").Members[0];
        // The hero is one MP short, so Meditate restores exactly 1 and logs it.
        hero.Stats.MP = hero.Stats.MaxMP - 1;
        Resources.Load<Skill>("Skills/Meditate").Execute(battle, 1, hero, L(hero));
        Assert.Equal(hero.Stats.MaxMP, hero.Stats.MP);
        Assert.Equal(hero.Name + " restores 1 MP", MessageLog.Messages.Last().Text);

        Resources.Load<Skill>("Skills/Enrage").Execute(battle, 1, slime, L(slime));
        // Enrage raises the battle stage to 2.
        Assert.Equal(2, battle.Stage);

        hero.Stats.MP = 0;
        var potion = ScriptableObject.CreateInstance<UseItemSkill>();
        potion.Item = Resources.Load<UsableItem>("Items/Mana Potion");
        potion.Execute(battle, 1, hero, L(hero));
        // The mana potion restores 8 to 12 MP, limited by max MP.
        Assert.InRange(hero.Stats.MP, System.Math.Min(8, hero.Stats.MaxMP), System.Math.Min(12, hero.Stats.MaxMP));

        hero.Stats.MP = 0;
        int restored = MessageLog.Messages.Count;
        // Clarity at level 2 gives a buff lasting 4 turns. Restore messages are counted from this
        // point.
        Resources.Load<Skill>("Skills/Clarity").Execute(battle, 2, hero, L(hero));
        var buff = hero.Buffs.Single();
        Assert.Equal(4, buff.Duration);
        for (int i = 0; i < 18; ++i)
        {
            Act("Attack", 20);
        }
        // Once at once, then on each of the hero's four turns; once ended it acts no more.
        Assert.Equal(5, MessageLog.Messages.Skip(restored).Count(m => m.Text.StartsWith(hero.Name + " restores")));
        Assert.True(buff.Ended);

        // More attacks follow until the Teach Meditation button appears; picking it gives every
        // Party 1 member the Meditate skill.
        for (int i = 0; i < 6 && !Host.Screen.Contains("[Teach Meditation]"); ++i)
        {
            Act("Attack", 20);
        }
        Act("Teach Meditation");
        Assert.All(PartyOf("Party 1").ActiveMembers, c => Assert.Contains(c.Skills, s => "Meditate" == s.Name));
    }

    [Fact]
    public void StunDelaysByStunTimeAndAddsTheStatusUnlessImmune()
    {
        Resources.Load<MonsterClass>("Monsters/Slime").BaseStats.MaxHP = 999;
        var battle = Battle("Monsters 1");
        var slimes = PartyOf("Monsters 1").ActiveMembers.ToList();
        var bash = Resources.Load<StunSkill>("Skills/Shield Bash");
        // A stun time of 1000 pushes the slimes back far enough that six rounds pass without a
        // Slime message.
        bash.StunTime = 1000;
        bash.Execute(battle, 1, PartyOf("Party 1").Members[0], slimes);
        Assert.All(slimes, s => Assert.Equal("Stunned", s.Buffs.Single().StatusSkill.Name));

        for (int i = 0; i < 6; ++i)
        {
            Act("Attack", 40);
        }
        Assert.DoesNotContain(MessageLog.Messages, m => m.Text.StartsWith("Slime"));

        // The dragon is immune: it gets no buff, only a log message.
        var dragon = new Monster(Resources.Load<MonsterClass>("Monsters/Dragon"), 3);
        bash.Execute(battle, 1, PartyOf("Party 1").Members[0], L(dragon));
        Assert.Empty(dragon.Buffs);
        Assert.Equal("Dragon cannot be stunned", MessageLog.Messages.Last().Text);
    }

    [Fact]
    public void SpawnActionPlacesEffectsOnScreenCharactersAndMonsters()
    {
        var battle = Battle("Monsters 1");
        var player = Dungeon.Instance.GetActivePlayer();
        var hero = PartyOf("Party 1").Members[0];
        var slime = PartyOf("Monsters 1").Members[0];
        var bash = Resources.Load<StunSkill>("Skills/Shield Bash");
        var meditate = Resources.Load<RestoreMpSkill>("Skills/Meditate");
        // Meditate borrows Shield Bash's action to show that screen-placed effects land in the
        // same spot for any skill.
        meditate.Action = bash.Action;
        float camY = Camera.main.transform.position.y;

        bash.Execute(battle, 1, hero, L(slime));
        // On-screen effects go 0.3 in front of the active player, at the camera's height.
        Vector3 front = player.position + player.forward * 0.3f;
        Assert.Equal(new Vector3(front.x, camY, front.z), Effects().Last().transform.position);
        meditate.Execute(battle, 1, hero, L(hero));
        Assert.Equal(new Vector3(front.x, camY, front.z), Effects().Last().transform.position);

        // Target-ground mode puts the effect at the target model's position, pulled 0.05 back
        // toward the player, at y 0.
        bash.Action.GetComponent<BattleAction>().ActionTarget = BattleActionTarget.TargetGround;
        bash.Execute(battle, 1, hero, L(slime));
        Vector3 ground = slime.Object.transform.GetChild(0).position - player.forward * 0.05f;
        Assert.Equal(new Vector3(ground.x, 0, ground.z), Effects().Last().transform.position);
    }

    private static List<BattleAction> Effects()
    {
        // Collects every battle action in the scene; the tests take the last one as the one just
        // spawned.
        return Object.FindObjectsOfType(typeof(BattleAction)).Cast<BattleAction>().ToList();
    }
}
