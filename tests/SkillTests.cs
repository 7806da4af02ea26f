/*
 * Exercises skill assets loaded through Resources: the shipped skill and trait lists, MP costs and
 * the checks around execution, teaching a skill outside battle, target selection for each
 * targeting mode, and description text. Each test inherits TestScene, so it starts from a reset
 * game, an empty message log and random seed 1. Characters come from the Player helper as level 1
 * players of one class.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SkillTests : TestScene
{
    [Fact]
    public void GetSkillsAndGetTraitsReturnTheShippedAssetsByName()
    {
        string[] skills = Skill.GetSkills().Select(s => s.Name).ToArray();
        // The expected array is ordered, so it fixes both the set of shipped skills and the order
        // GetSkills returns them in. Magic Affinity is both a skill and the single trait.
        Assert.Equal(new[] { "Attack", "Call Slime", "Clarity", "Enrage", "Meditate", "Shield Bash", "Split", "Stunned", "Sword Mastery", "Teach Meditation", "Magic Affinity" }, skills);
        Assert.Equal("Magic Affinity", Assert.IsType<PassiveMagicSkill>(Assert.Single(Skill.GetTraits())).Name);
    }

    /// <summary>
    /// Builds a level 1 random player whose only class is the asset at Classes/&lt;cls&gt;.
    /// </summary>
    private static Character Player(string cls)
    {
        return Character.CreateRandomPlayer(1, new List<CharacterClass> { Resources.Load<CharacterClass>("Classes/" + cls) });
    }

    [Fact]
    public void MagicAffinityDiscountsMagicCostsForCanExecuteAndPreExecute()
    {
        Skill clarity = Resources.Load<Skill>("Skills/Clarity"), meditate = Resources.Load<Skill>("Skills/Meditate");
        Character mage = Player("Mage"), warrior = Player("Warrior");
        Assert.Equal(4, clarity.GetMpCost(warrior));
        // The Mage pays one less than the Warrior for Clarity, and skills with no MP cost stay at
        // 0.
        Assert.Equal(3, clarity.GetMpCost(mage));
        Assert.Equal(2, meditate.GetMpCost(mage));
        Assert.Equal(0, Resources.Load<Skill>("Skills/Attack").GetMpCost(mage));
        mage.Stats.MP = 3;
        Assert.True(clarity.CanExecute(mage));
        // PreExecute takes the discounted cost, so 3 MP drops to exactly 0 and the next CanExecute
        // fails.
        clarity.PreExecute(null, 1, mage, null);
        Assert.Equal(0, mage.Stats.MP);
        Assert.False(clarity.CanExecute(mage));
        // With no caster there is no MP to check, and the test expects CanExecute to allow it.
        Assert.True(clarity.CanExecute(null));
        mage.Status = CreatureStatus.Dead;
        Assert.False(clarity.CanTarget(mage));
        Skill teach = Resources.Load<Skill>("Skills/Teach Meditation");
        Assert.False(teach.CanTarget(Player("Mage")));
        Assert.True(teach.CanTarget(warrior));
    }

    [Fact]
    public void TrainingOutsideBattleTeachesOnceAndLogs()
    {
        Character mage = Player("Mage"), warrior = Player("Warrior");
        mage.Name = "Ann";
        warrior.Name = "Bob";
        warrior.Stats.MaxHP = 999;
        Skill teach = Resources.Load<Skill>("Skills/Teach Meditation");
        // Run twice so the second call shows the skill is not granted again, though the teaching
        // line is still logged.
        teach.Execute(null, 1, mage, new List<Creature> { warrior });
        teach.Execute(null, 1, mage, new List<Creature> { warrior });
        Assert.Single(warrior.Skills, s => s.Name == "Meditate");
        // The hand-set 999 does not survive: after learning, MaxHP is expected at 30.
        Assert.Equal(30, warrior.Stats.MaxHP);
        Assert.Equal(new[] { "Ann teaches Bob to meditate", "Bob learns Meditate", "Ann teaches Bob to meditate" }, MessageLog.Messages.Select(m => m.Text));
    }

    [Fact]
    public void SelectTargetsFollowsTheTargetingMode()
    {
        var friends = new Party();
        var foes = new Party();
        var all = new List<Creature>();
        MonsterClass slime = Resources.Load<MonsterClass>("Monsters/Slime");
        // Slimes 0 and 1 form the caster's party and 2 and 3 the enemy party; slime 3 is then
        // killed.
        for (int i = 0; i < 4; ++i)
        {
            all.Add(new Monster(slime, 1));
            (i < 2 ? friends : foes).Add(all[i]);
        }

        all[3].Status = CreatureStatus.Dead;
        var skill = ScriptableObject.CreateInstance<Skill>();
        Assert.Equal(new[] { all[0] }, skill.SelectTargets(null, all[0], SkillTargetingMode.Self, all));
        Assert.Equal(new[] { all[0] }, skill.SelectTargets(null, all[0], SkillTargetingMode.Friend, all));
        // All with Enemy returns both foes, including dead slime 3, and plain All returns the
        // caster's party.
        Assert.Equal(all.Skip(2), skill.SelectTargets(null, all[0], SkillTargetingMode.All | SkillTargetingMode.Enemy, all));
        Assert.Equal(all.Take(2), skill.SelectTargets(null, all[0], SkillTargetingMode.All, all));
        Assert.Contains(Assert.Single(skill.SelectTargets(null, all[0], SkillTargetingMode.Random | SkillTargetingMode.Enemy, all)), all.Skip(2));
        all[1].Status = CreatureStatus.Dead;
        // With slime 1 dead, a random friendly pick can only land on the caster.
        Assert.Equal(new[] { all[0] }, skill.SelectTargets(null, all[0], SkillTargetingMode.Random, all));
    }

    [Fact]
    public void DescriptionsOfMasteryAndRepeatedSkills()
    {
        Skill mastery = Resources.Load<Skill>("Skills/Sword Mastery");
        string suffix = "ATK <color=#00ff00>+20</color>%(<color=#ff0000>+80</color>%), <color=#ff0000>10</color>% Critical";
        Assert.Equal(suffix, mastery.GetDescriptionSuffix(null));
        // The full description is the base text, a blank line, then the suffix.
        Assert.Equal("Skill with swords.\n\n" + suffix, mastery.GetFullDescription(null));
        Character mage = Player("Mage");
        mage.Level = 2;
        Assert.Equal("4 turns, ", Resources.Load<Skill>("Skills/Clarity").GetDescriptionSuffix(mage));
    }
}
