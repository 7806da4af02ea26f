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
            Assert.False(string.IsNullOrEmpty(c.Name));
            Assert.True(party.Add(c));
            Assert.Same(party, c.Party);
        }

        party.Members[1].Status = CreatureStatus.Dead;
        party.Members[4] = null;
        Assert.Equal(5, party.NumMembers);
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
}
