/*
 * Drives the town built by Program.BuildTown through Host by clicking captions and reading the
 * rendered text lines. It checks building dialogs, construction on an empty lot, upgrades, and the
 * gold changes from End Turn. It also covers XML round trips of buildings and how recruit lists
 * depend on fame, alliance and town kind. The tests read [-Caption-] as a button that cannot be
 * pressed and [Caption] as one that can. The town starts at 500 gold, as the End Turn total of 505
 * shows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

public class TownTests : TestScene
{
    /// <summary>
    /// The first town of the freshly reset world; buildings are addressed by index: 0 empty lot, 1
    /// guard tower, 2 farm, 3 store, 5 town hall.
    /// </summary>
    private Town m_town;

    public TownTests()
    {
        Program.BuildTown();
        m_town = Game.World.Towns[0];
        // Renders once so Host.Screen holds the town before the first Press.
        Host.Frame();
    }

    private static void Press(string caption)
    {
        Host.Click(caption);
        // Two frames after the click let the dialog open or close before the screen is read.
        Host.Run(2);
    }

    [Fact]
    public void BuildingDialogUpgradesWhenTheWorldCanPay()
    {
        Building tower = m_town.Buildings[1];
        Press("Guard Tower");
        Assert.Contains("Upgrade: 200 gold", Host.Screen);
        Assert.Contains("[-Farm-]", Host.Screen);
        Assert.Contains("[-End Turn-]", Host.Screen);
        // One gold short of the 200 cost, so the Upgrade button is shown as unavailable after a
        // redraw.
        Game.World.Resources.Gold = 199;
        Host.Frame();
        Assert.Contains("[-Upgrade-]", Host.Screen);
        Game.World.Resources.Gold = 250;
        Press("Upgrade");
        // 250 minus the 200 cost leaves 50, and the tower's next upgrade is quoted at 400.
        Assert.Equal(50, Game.World.Resources.Gold);
        Assert.Equal(1, tower.Level);
        Assert.Equal("Guard Tower is now level 1", MessageLog.Messages[^1].Text);
        Assert.Contains("Upgrade: 400 gold", Host.Screen);
        Press("Ok");
        // Closing the dialog makes the town buttons pressable again and removes Ok from the
        // screen.
        Assert.Contains("[Farm]", Host.Screen);
        Assert.DoesNotContain("[Ok]", Host.Screen);

        AnimatedTextureAtlas atlas = FlowController.Instance.WorldTextures;
        Assert.Equal(1, atlas.FindAnimationIndex("GuardTower"));
        Assert.Same(atlas.Animations[2], atlas.FindAnimation("Farm"));
        // A name with no animation gives index -1 and a null animation rather than throwing.
        Assert.Equal(-1, atlas.FindAnimationIndex("Castle"));
        Assert.Null(atlas.FindAnimation("Castle"));
    }

    [Fact]
    public void EmptyLotBuildsTheChosenType()
    {
        Game.World.Resources.Gold = 120;
        Press("Empty lot");
        Assert.Contains("[Guard Tower]", Host.Screen);
        Assert.Contains("[-Store-]", Host.Screen);
        Press("Guard Tower");
        // The tower costs 100 of the 120 gold, while the Store is shown as unaffordable at that
        // amount.
        Assert.Equal(20, Game.World.Resources.Gold);
        Assert.IsType<BuildingGuardTower>(m_town.Buildings[0]);
        Assert.Equal("Guard Tower", m_town.Buildings[0].Type.Name);
        Assert.Equal(new Vector3(0, 0, 10), GameObject.Find("Guard Tower").transform.position);
        Assert.Equal("[Guard Tower]", Host.Screen[1]);
    }

    [Fact]
    public void FarmDialogShowsProductionWithTheTownDisabled()
    {
        TownUI ui = GameObject.Find("Town").GetComponent<TownUI>();
        Press("Farm");
        // The town UI is disabled while the farm dialog is open, which also hides the gold line.
        Assert.False(ui.enabled);
        Assert.Contains("This buildng produces 10 gold", Host.Screen);
        Assert.DoesNotContain("Gold: 500", Host.Screen);
        Press("Upgrade");
        Assert.Contains("This buildng produces 20 gold", Host.Screen);
        Press("Ok");
        Assert.True(ui.enabled);
        // The farm upgrade cost 100, taking 500 to 400, and doubled its production from 10 to 20.
        Assert.Contains("Gold: 400", Host.Screen);
    }

    [Fact]
    public void EndTurnPaysUpkeepAddsProductionAndIncomeAndRenewsRecruits()
    {
        BuildingTownHall hall = (BuildingTownHall)m_town.Buildings[5];
        var recruits = hall.Recruits;
        Press("End Turn");
        // Tower -5, farm +10, store -4, temple -6, town hall -10 + 20.
        Assert.Equal(505, Game.World.Resources.Gold);
        Press("End Turn");
        // A second End Turn keeps the same recruit list and logs nothing; the third renews it and
        // logs once.
        Assert.Same(recruits, hall.Recruits);
        Assert.Empty(MessageLog.Messages);
        m_town.Buildings[2].Level = 7;
        hall.Level = 1;
        Press("End Turn");
        // The farm's last production, +20; the town hall's income at level 1, +40.
        Assert.Equal(545, Game.World.Resources.Gold);
        Assert.NotSame(recruits, hall.Recruits);
        Assert.Equal("New Heroes are ready for recruitment", MessageLog.Messages[0].Text);
        Assert.Contains("New Heroes are ready for recruitment", Host.Screen);
    }

    private static T RoundTrip<T>(T building)
    {
        // Serializes with the static type T, so a list of buildings goes through the List<T>
        // serializer, not the element's own.
        var serializer = new XmlSerializer(typeof(T));
        var text = new StringWriter();
        serializer.Serialize(text, building);
        return (T)serializer.Deserialize(new StringReader(text.ToString()));
    }

    [Fact]
    public void BuildingsRoundTripThroughXml()
    {
        Building tower = m_town.Buildings[1];
        tower.Level = 2;
        tower.ConstructionDay = 7;
        Building read = RoundTrip(tower);
        // The type is restored as the same loaded asset, not a copy, so it is looked up by name on
        // reading.
        Assert.Same(tower.Type, read.Type);
        Assert.Equal(2, read.Level);
        Assert.Equal(7, read.ConstructionDay);
        Assert.Equal(new[] { 2, 2 }, RoundTrip(new List<Building> { tower, tower }).ConvertAll(b => b.Level));

        BuildingStore store = (BuildingStore)m_town.Buildings[3];
        store.Inventory.Add(Resources.Load<Item>("Items/Long Sword"));
        Assert.Equal("Long Sword", Assert.Single(RoundTrip(store).Inventory).Name);
        Assert.All(RoundTrip(new List<BuildingStore> { store, store }), s => Assert.Equal("Long Sword", Assert.Single(s.Inventory).Name));
        BuildingTownHall hall = (BuildingTownHall)m_town.Buildings[5];
        hall.Recruits[0].XP = 150;
        // Recruits are compared as name, class, level and XP strings, covering the XP set just
        // above.
        Assert.Equal(hall.Recruits.ConvertAll(c => c.Name + c.Class.name + c.Level + c.XP), RoundTrip(hall).Recruits.ConvertAll(c => c.Name + c.Class.name + c.Level + c.XP));

        TextWriter stderr = Console.Error;
        var log = new StringWriter();
        // Standard error is captured so the unknown-type warning can be checked, then restored
        // before the asserts.
        Console.SetError(log);
        tower.Type = ScriptableObject.CreateInstance<BuildingType>();
        tower.Type.name = "Castle";
        read = RoundTrip(tower);
        Console.SetError(stderr);
        // An unknown type name reads back as a null Type and a warning instead of an exception.
        Assert.Null(read.Type);
        Assert.Contains("Unknown building type Castle", log.ToString());
    }

    [Fact]
    public void RecruitsFollowFameCapAndCapturableTown()
    {
        BuildingTownHall hall = (BuildingTownHall)m_town.Buildings[5];
        var type = (RecruitBuildingType)hall.Type;
        Assert.Equal(2, hall.Recruits.Count);
        Assert.All(hall.Recruits, c => Assert.Equal("Warrior1", c.Class.name + c.Level));
        // A capturable town's hall offers one recruit where this town's hall offers two.
        Assert.Single(new BuildingTownHall(new CapturableTown(), type).Recruits);
        Game.AddFame(900);
        var recruits = hall.Recruits;
        // Changing the alliance rebuilds the list, which after 900 fame holds five recruits, the
        // last between levels 5 and 9.
        hall.AllianceChanged(TownAllianceLevel.Allied);
        Assert.NotSame(recruits, hall.Recruits);
        Assert.Equal(5, hall.Recruits.Count);
        Assert.InRange(hall.Recruits[4].Level, 5, 9);
        Game.AddFame(2000);
        Assert.Equal(3, new BuildingTownHall(new CapturableTown(), type).Recruits.Count);
    }
}
