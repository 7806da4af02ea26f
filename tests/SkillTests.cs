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
        Assert.Equal(new[] { "Attack", "Call Slime", "Clarity", "Enrage", "Meditate", "Shield Bash", "Split", "Stunned", "Sword Mastery", "Teach Meditation", "Magic Affinity" }, skills);
        Assert.Equal("Magic Affinity", Assert.IsType<PassiveMagicSkill>(Assert.Single(Skill.GetTraits())).Name);
        Assert.Equal(3, Resources.LoadAll("Monsters", typeof(MonsterClass)).Length);
        Assert.Equal(4, Resources.LoadAll("Items", typeof(Item)).Length);
    }
}
