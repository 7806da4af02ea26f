/*
 * Drives adventure endings, rewards and treasure chests through the dungeon scene that
 * Program.BuildDungeon builds, clicking HUD captions with Host.Click and advancing frames with
 * Host.Run. Each test first builds the dungeon with Program.BuildDungeon. Each test then checks
 * game state, the message log or the text lines on Host.Screen. Act clicks a caption and then runs
 * 60 frames so the clicked action plays out, and Walk chains Act over a route. Xml wraps an
 * object's WriteXml output in a Chest element so it can be compared as text and read back.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using UnityEngine;
using Xunit;

public class AdventureTests : TestScene
{
    private static Party PartyOf(string name)
    {
        return GameObject.Find(name).GetComponent<PartyComponent>().Party;
    }

    private static void Act(string caption)
    {
        Host.Click(caption);
        Host.Run(60);
    }

    private static void Walk(params string[] captions)
    {
        foreach (var caption in captions)
        {
            Act(caption);
        }
    }

    [Fact]
    public void WipedPartyEndsTheAdventureOnceAndLeavesATombstone()
    {
        Program.BuildDungeon();
        Host.Run(1);
        // Party 2 is killed outright so the next turns see a wiped party. Its first member also
        // carries a buff, a stun and an effect, so the test can check that ending the adventure
        // clears all three.
        var members = PartyOf("Party 2").ActiveMembers.Cast<Character>().ToList();
        var buff = new Buff() { Duration = 5, ModStats = new CreatureState() { Attack = 3 } };
        members[0].AddBuff(buff);
        members[0].StatusEffects = StatusEffects.Stunned;
        members[0].Effects.Add("glow");
        members.ForEach(c => c.Status = CreatureStatus.Dead);
        var removed = new[] { new DungeonWorldObject() { DestroyOnExit = true, Cleared = true }, new DungeonWorldObject() { DestroyOnExit = true, Cleared = true } };
        var kept = new DungeonWorldObject();
        // Two cleared objects marked DestroyOnExit and one default object are added; only the
        // default one may remain in the world afterwards.
        Game.World.Objects.AddRange(new WorldObject[] { removed[0], removed[1], kept });
        var ended = new List<AdventureResult>();
        TurnManager.Instance.OnEndAdventure = r => ended.Add(r);
        var log = new StringWriter();
        // Standard error is swapped for a StringWriter to capture the analytics line, and it is
        // restored right after the two turns.
        var stderr = System.Console.Error;
        System.Console.SetError(log);
        Act("Wait");
        // The second Wait checks that the end is not raised twice: the result list must hold one
        // entry and the callback must be cleared.
        Act("Wait");
        System.Console.SetError(stderr);

        Assert.Equal(new[] { AdventureResult.PartyDestroyed }, ended);
        Assert.Null(TurnManager.Instance.OnEndAdventure);
        Assert.Contains("analytics: endAdventure PartyDestroyed", log.ToString());
        Assert.All(members, c => Assert.Equal(1, c.Info.Values["MissionFailures"]));
        Assert.True(buff.Ended);
        // Attack back at the class base value shows the +3 from the buff was taken off, not just
        // marked ended.
        Assert.Equal(members[0].Class.BaseStats.Attack, members[0].Stats.Attack);
        Assert.Equal(StatusEffects.None, members[0].StatusEffects);
        Assert.Empty(members[0].Effects);
        Assert.Empty(members[0].Buffs);
        Assert.Equal(new Vector3(2, 0, 1), GameObject.Find("Tombstone").transform.position);
        Assert.Equal(new WorldObject[] { kept }, Game.World.Objects);
        Assert.Equal(GameMode.World, Game.CurrentMode);
        Assert.False(TurnManager.Instance.enabled);
    }

    [Fact]
    public void SoloTownDungeonReturnsToTownAndTheExtroStays()
    {
        Program.BuildDungeon();
        Host.Run(1);
        TurnManager.Instance.AdventureType = AdventureType.SoloDungeonTown;
        TurnManager.Instance.EndAdventure(AdventureResult.Success);
        Host.Run(3);
        Assert.Equal(GameMode.Town, Game.CurrentMode);

        Game.SetMode(GameMode.Extro);
        TurnManager.Instance.enabled = true;
        TurnManager.Instance.AdventureType = AdventureType.Dungeon;
        TurnManager.Instance.EndAdventure(AdventureResult.Success);
        Host.Run(3);
        Assert.Equal(GameMode.Extro, Game.CurrentMode);
        Assert.Null(GameObject.Find("Tombstone"));
    }

    [Fact]
    public void RewardsGoToTheWorldTheTallyTheInventoryAndTheParties()
    {
        Program.BuildDungeon();
        Host.Run(1);
        var potion = Resources.Load<Item>("Items/Mana Potion");
        bool done = false;
        // A reward of 30 gold, one potion and 8 XP is shown; the callback runs only once Ok closes
        // the dialog.
        TurnManager.Instance.ShowReward("Found", "A prefix", "A suffix", new TownResources() { Gold = 30 }, new List<Item>() { potion }, 8, () => done = true);
        Host.Run(2);
        // The dialog title is followed by one body line, ordered prefix, gold, items, XP, suffix
        // and joined with newlines.
        Assert.Equal(new[] { "Found", "A prefix\n30 gold\nMana Potion\n8 XP\nA suffix" }, Host.Screen.SkipWhile(l => "Found" != l).Take(2));
        Act("Ok");
        Assert.True(done);
        // The same gold is counted in the world's resources and in the dungeon's running treasure
        // tally.
        Assert.Equal(30, Game.World.Resources.Gold);
        Assert.Equal(30, Dungeon.Instance.Treasure.Resources.Gold);
        Assert.Equal(new[] { potion }, Game.Inventory);
        Assert.Equal(new[] { potion }, Dungeon.Instance.Treasure.Items.Items);
        Assert.Equal(8, Dungeon.Instance.Treasure.Xp);

        // The simple form logs one message per part and, per the next assert, gives Party 2 no XP,
        // while the All form does. Gold ends at 35, the earlier 30 plus 5, because the All call
        // passes no resources.
        TurnManager.Instance.ShowRewardSimple("Well done", new TownResources() { Gold = 5 }, null, 6);
        Assert.Equal(new[] { "Well done", "5 gold", "6 XP" }, MessageLog.Messages.Skip(MessageLog.Messages.Count - 3).Select(m => m.Text));
        Assert.Equal(0, PartyOf("Party 2").ActiveMembers.Sum(c => ((Character)c).XP));
        TurnManager.Instance.ShowRewardSimpleAll(string.Empty, null, null, 6);
        Assert.True(PartyOf("Party 2").ActiveMembers.Sum(c => ((Character)c).XP) > 0);
        Assert.Equal(35, Game.World.Resources.Gold);
    }

    [Fact]
    public void ChestOpensWithinReachWhileExploringAndKeepsItsContentsInXml()
    {
        Program.BuildDungeon();
        var chest = GameObject.Find("Chest");
        var treasure = chest.GetComponent<Treasure>();
        Host.Run(1);
        // Touched from the starting cell, the chest is out of reach, so nothing opens.
        Host.Touch(chest);
        Host.Run(2);
        Assert.DoesNotContain("Treasure!", Host.Screen);

        // In a round trip, the XML is read into a fresh inactive object and written again. The two
        // must match, including the grid position (4, 0).
        string xml = Xml(treasure);
        var copy = new GameObject("Copy");
        copy.SetActive(false);
        copy.AddComponent<GridTransform>();
        var read = copy.AddComponent<Treasure>();
        using (var reader = XmlReader.Create(new StringReader(xml)))
        {
            // Xml writes a Chest wrapper around the content, so the wrapper is consumed here
            // before ReadXml reads the inner part.
            reader.ReadStartElement("Chest");
            read.ReadXml(reader);
        }
        Assert.Equal(new Point(4, 0), copy.GetComponent<GridTransform>().Position);
        Assert.Equal(xml, Xml(read));
        Assert.Contains("Mana Potion", xml);

        // This route brings the party within reach of the chest. Opening is then refused in Battle
        // mode and accepted in Adventure mode.
        Walk("Forward", "Turn Right", "Forward", "Forward", "Turn Right", "Forward", "Forward");
        TurnManager.Instance.Mode = TurnManager.TurnModes.Battle;
        Host.Touch(chest);
        Host.Run(2);
        Assert.DoesNotContain("Treasure!", Host.Screen);
        TurnManager.Instance.Mode = TurnManager.TurnModes.Adventure;
        Host.Touch(chest);
        // Opening at once sinks the chest by 0.2, disables its collider and counts the find. The
        // object itself is gone two frames later, after the open sound has played.
        Assert.Equal(-0.2f, chest.transform.position.y, 3);
        Assert.False(chest.GetComponent<Collider>().enabled);
        Assert.Equal(1, Game.TreasuresFound);
        Host.Run(2);
        Assert.Null(GameObject.Find("Chest"));
        Assert.Same(treasure.SoundOpened, GameObject.Find("One shot audio").GetComponent<AudioSource>().LastPlayed);
        Assert.Contains("Treasure!", Host.Screen);
        Assert.Contains(Host.Screen, l => l.Contains("Mana Potion"));
    }

    [Fact]
    public void ChooseTreasureGoldIsWithinAThirdAndItemsAtMostQualityPlusOne()
    {
        Program.BuildDungeon();
        var treasure = GameObject.Find("Chest").GetComponent<Treasure>();
        for (int i = 0; i < 20; ++i)
        {
            // This is repeated 20 times because the choice is random.
            treasure.ChooseTreasure(4, 2);
            var match = System.Text.RegularExpressions.Regex.Match(Xml(treasure), "<Gold>(\\d+)</Gold>.*Items=\"([^\"]*)\"");
            // Gold must stay between 666 and 1333. With quality 2, at most 2 + 1 = 3 items come
            // out, listed with semicolons in the Items attribute.
            Assert.InRange(int.Parse(match.Groups[1].Value), 666, 1333);
            Assert.InRange(match.Groups[2].Value.Split(';', System.StringSplitOptions.RemoveEmptyEntries).Length, 0, 3);
        }
        // A higher level and quality are expected to put a Long Sword first in the item list.
        treasure.ChooseTreasure(16, 3);
        Assert.Contains("Items=\"Long Sword", Xml(treasure));
    }

    private static string Xml(InteractiveObject obj)
    {
        var xml = new StringBuilder();
        // Omitting the declaration keeps the text starting at the Chest element, so it compares as
        // a fragment and parses back.
        using (var writer = XmlWriter.Create(xml, new XmlWriterSettings() { OmitXmlDeclaration = true }))
        {
            writer.WriteStartElement("Chest");
            obj.WriteXml(writer);
            writer.WriteEndElement();
        }
        return xml.ToString();
    }
}
