using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;
using Xunit;

public class CreatureTests : TestScene
{
    private static List<CharacterClass> Classes()
    {
        return new List<CharacterClass>(Resources.LoadAll("Classes", typeof(CharacterClass)).Cast<CharacterClass>());
    }

    [Fact]
    public void RandomPlayersFillAPartyUntilItIsFull()
    {
        var party = new Party();
        for (int i = 0; i < 6; ++i)
        {
            Character c = Character.CreateRandomPlayer(3, Classes());
            Assert.Contains(c.Class, Classes());
            Assert.Equal(3, c.Level);
            Assert.Equal(c.Class.Skills, c.Skills);
            Assert.Equal(c.Class.BaseStats.MaxHP + 2 * c.Class.StatsPerLevel.MaxHP, c.Stats.HP);
            Assert.Equal(c.Stats.MaxMP, c.Stats.MP);
            Assert.True(party.Add(c));
            Assert.Same(party, c.Party);
        }

        party.Members[1].Status = CreatureStatus.Dead;
        party.Members[4] = null;
        Assert.Equal(6, party.NumMembers);
        Assert.Equal(4, party.NumLivingMembers);
        Assert.Equal(5, party.ActiveMembers.Count());
        Assert.DoesNotContain(party.Members[1], party.LivingMembers.Reverse());
        BattleSlot slot = party.FindEmptySlot();
        Assert.Equal(BattleRow.Back, slot.Row);
        Assert.Equal(BattlePosition.Center, slot.Position);
        Assert.True(party.Add(new Monster(Resources.Load<MonsterClass>("Monsters/Slime"), 1)));
        Assert.False(party.Add(Character.CreateRandomPlayer(1, Classes())));
        Assert.Equal(BattleRow.None, party.FindEmptySlot().Row);
        Assert.Equal(BattlePosition.None, party.FindEmptySlot().Position);
    }

    [Fact]
    public void BuffsChangeStatsUntilTheyEndAndHealRestores()
    {
        var slime = new Monster(Resources.Load<MonsterClass>("Monsters/Slime"), 2);
        slime.Stats.HP = 5;
        slime.AddBuff(new Buff() { ModStats = new CreatureState() { MaxHP = 10 } });
        Assert.Equal(25, slime.Stats.MaxHP);
        Assert.Equal(5, slime.Stats.HP);
        slime.Heal();
        foreach (Buff buff in slime.Buffs)
        {
            buff.End(slime);
        }

        Assert.True(Assert.Single(slime.Buffs).Ended);
        Assert.Equal(15, slime.Stats.MaxHP);
        Assert.Equal(15, slime.Stats.HP);
        slime.Status = CreatureStatus.Dead;
        slime.Heal();
        Assert.Equal(CreatureStatus.Alive, slime.Status);
        slime.AddBuff(new Buff() { ModStats = new CreatureState() });
        Assert.False(Assert.Single(slime.Buffs).Ended);
    }

    [Fact]
    public void RecruitsRoundTripThroughXml()
    {
        Character hero = Character.CreateRandomPlayer(2, Classes());
        hero.XP = 150;
        hero.LevelUp();
        var text = new StringWriter();
        using (XmlWriter writer = XmlWriter.Create(text))
        {
            writer.Write(new List<Character> { hero });
        }

        Character copy = Assert.Single(XmlReader.Create(new StringReader(text.ToString())).Read<List<Character>>());
        Assert.Equal(new object[] { hero.Name, hero.Class, 3, 150, hero.Stats.MaxHP }, new object[] { copy.Name, copy.Class, copy.Level, copy.XP, copy.Stats.HP });
        Assert.Equal(300, copy.NextLevelXP);
    }
}
