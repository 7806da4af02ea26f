/*
 * Builds one of two demo scenes chosen by the first command-line argument, then runs an
 * interactive loop. BuildDungeon and BuildTown set up objects, components and world data, and each
 * ends by switching the game mode. Main then steps Host, prints Host.Screen, and turns each typed
 * line into a touch on a named object or a click on a caption, printing the screen again after
 * each one. The helpers create most objects inactive, so each component's fields can be set before
 * it wakes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part: builds the scene a Unity scene file would hold, then turns typed lines into
/// clicks and prints the screen.
/// </summary>
public static partial class Program
{
    public static int Main(string[] args)
    {
        // A missing argument becomes an empty string, which matches neither scene, so the usage
        // line is printed and 1 is returned.
        string scene = args.Length > 0 ? args[0] : string.Empty;
        if ("dungeon" == scene)
        {
            BuildDungeon();
        }
        else if ("town" == scene)
        {
            BuildTown();
        }
        else
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- dungeon|town");
            return 1;
        }

        Host.Run(100);
        Console.WriteLine(string.Join("\n", Host.Screen));
        string line;
        // The loop ends at end of input or on the exact line "quit".
        while (null != (line = Console.ReadLine()) && "quit" != line)
        {
            if (line.StartsWith("touch "))
            {
                // The object name is everything after the six-character "touch " prefix, so "touch
                // Chest" finds the object named Chest.
                Host.Touch(GameObject.Find(line.Substring(6)));
            }
            else
            {
                Host.Click(line);
            }
            Host.Run(100);
            Console.WriteLine("> " + line);
            Console.WriteLine(string.Join("\n", Host.Screen));
        }
        return 0;
    }

    /// <summary>
    /// Builds the dungeon: a 6×6 grid split by a wall along y = 2.5 with gaps at x = 3 and x = 5; the
    /// parties start at (1, 1) and (2, 1) facing north, the monster groups wander from (1, 5), (4, 5)
    /// and, the boss, (0, 4); a chest stands at (4, 0).
    /// </summary>
    public static void BuildDungeon()
    {
        // The seed is set before CreateRandomPlayer and ChooseTreasure run, so the heroes and
        // treasure come out the same on every run.
        MyRandom.Seed = 3;
        var dungeon = Inactive("Dungeon", 0);
        // BlockGridManager is added before Dungeon because Dungeon.Awake calls Reset on it. Width
        // and Height are set while the object is still inactive, so Awake sees 6 rather than the
        // default 8.
        dungeon.AddComponent<BlockGridManager>();
        var d = dungeon.AddComponent<Dungeon>();
        d.Width = d.Height = 6;
        dungeon.SetActive(true);

        Wall(-0.5f, 2.5f, 0.1f, 6);
        Wall(5.5f, 2.5f, 0.1f, 6);
        Wall(2.5f, -0.5f, 6, 0.1f);
        Wall(2.5f, 5.5f, 6, 0.1f);
        // Spans x from -0.5 to 2.5 and covers cells 0 to 2. The next wall spans 3.5 to 4.5 and
        // covers cell 4, which leaves the gaps at 3 and 5.
        Wall(1, 2.5f, 3, 0.1f);
        Wall(4, 2.5f, 1, 0.1f);

        new GameObject("FlowController").AddComponent<FlowController>();

        var turns = Inactive("TurnManager", 0).AddComponent<TurnManager>();
        turns.Dialog = Resources.Load<AdventureDialogUI>("Dialogs/AdventureDialog");
        turns.LevelUpDialog = Resources.Load<LevelUpDialogUI>("Dialogs/LevelUpDialog");
        turns.GetComponent<BattleManager>().DefaultWeapon = Resources.Load<Weapon>("Items/Fists");
        turns.gameObject.SetActive(true);

        var main = AddCamera("Main Camera");
        main.gameObject.tag = "MainCamera";
        var transition = main.gameObject.AddComponent<CameraTransitionManager>();
        var shake = main.gameObject.AddComponent<CameraShake>();
        shake.Magnitude = 0.05f;
        shake.Frequency = 40;
        transition.SecondCamera = AddCamera("Second Camera");
        transition.SecondCamera.enabled = false;
        transition.TransitionSpeed = 2;

        // Two towns are added in total: Home here and "Town" in BuildTown.
        Game.World.Towns.Add(new Town() { Name = "Home" });
        var classes = Resources.LoadAll("Classes", typeof(CharacterClass)).Cast<CharacterClass>().ToList();
        for (int i = 0; i < 2; ++i)
        {
            var party = Group("Party " + (i + 1), 1 + i, 1, typeof(PlayerController), typeof(PlayerHud), typeof(MapUI));
            party.tag = "Player";
            for (int j = 0; j < 3; ++j)
            {
                var hero = Character.CreateRandomPlayer(1, classes);
                hero.Equipment.SetItem(EquipmentSlots.MainHand, ItemGenerator.Instantiate(Resources.Load<Weapon>("Items/Short Sword")));
                party.GetComponent<PartyComponent>().Party.Add(hero);
            }
            // Only the first party shows its HUD and map. Dungeon.GetActivePlayer looks for the
            // party whose PlayerHud is enabled, and BattleManager moves the focus when a hidden
            // party's character must act.
            party.GetComponent<PlayerHud>().enabled = party.GetComponent<MapUI>().enabled = 0 == i;
            party.GetComponent<MapUI>().PlayerTransform = party.GetComponent<GridTransform>();
            party.SetActive(true);
            d.Players.Add(party.transform);
            Game.World.Parties.Add(new WorldParty() { Party = party.GetComponent<PartyComponent>().Party });
        }

        var monsters = new[] { "Monsters/Slime", "Monsters/Goblin Shaman", "Monsters/Dragon" };
        for (int i = 0; i < 3; ++i)
        {
            // Index i picks the start cell from the two arrays: (1, 5), (4, 5) and (0, 4). Only
            // the third group gets a BossController, which is what BattleManager.BossBattle looks
            // for.
            var group = Group("Monsters " + (i + 1), new[] { 1, 4, 0 }[i], new[] { 5, 5, 4 }[i], typeof(MonsterWander), 2 == i ? typeof(BossController) : typeof(MonsterController));
            group.GetComponent<MonsterWander>().GroupType = 1 == i ? MonsterGroupType.Small : MonsterGroupType.Normal;
            group.SetActive(true);
            // The first group gets two members; the others get one.
            for (int j = 0; j < (0 == i ? 2 : 1); ++j)
            {
                // For j = 0 the position is 1, and for j = 1 it is 3, both in the front row.
                var slot = new BattleSlot() { Row = BattleRow.Front, Position = (BattlePosition)(1 + 2 * j) };
                var type = Resources.Load<MonsterClass>(monsters[i]);
                d.AddMonsterToParty(group.GetComponent<PartyComponent>(), type, type.Level, slot);
            }
        }

        var chest = Inactive("Chest", (int)GameManager.Layers.Item);
        var place = chest.AddComponent<GridTransform>();
        place.Position = new Point(4, 0);
        place.InteractiveOnlyCollision = true;
        chest.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
        chest.AddComponent<AudioSource>();
        var treasure = chest.AddComponent<Treasure>();
        treasure.SoundOpened = new AudioClip();
        treasure.ChooseTreasure(2, 1);
        chest.SetActive(true);

        turns.OnEndAdventure = result => MessageLog.AddMessage("The adventure is over: " + result);
        // The mode is set only after every object and all world data exist.
        Game.SetMode(GameMode.Adventure);
    }

    private static GameObject Inactive(string name, int layer)
    {
        var obj = new GameObject(name);
        // Deactivated before any component is added, so each component's Awake waits until the
        // caller calls SetActive(true).
        obj.SetActive(false);
        obj.layer = layer;
        return obj;
    }

    /// <summary>
    /// A thin wall standing on the cell edges around (x, z).
    /// </summary>
    private static void Wall(float x, float z, float sizeX, float sizeZ)
    {
        var wall = new GameObject("Wall").AddComponent<BoxCollider>();
        // Centred at height 0.5 with a height of 1, so the collider spans 0 to 1.
        wall.transform.position = new Vector3(x, 0.5f, z);
        wall.size = new Vector3(sizeX, 1, sizeZ);
    }

    private static Camera AddCamera(string name)
    {
        var cam = new GameObject(name).AddComponent<Camera>();
        cam.gameObject.AddComponent<BlockCameraController>().BattleOffset = 1;
        cam.gameObject.AddComponent<CameraRatioEnforcer>();
        new GameObject("Light").AddComponent<Light>().transform.parent = cam.transform;
        return cam;
    }

    /// <summary>
    /// An inactive party or monster group on the Player layer at (x, y), facing north.
    /// </summary>
    private static GameObject Group(string name, int x, int y, params Type[] components)
    {
        var group = Inactive(name, (int)GameManager.Layers.Player);
        group.AddComponent<GridTransform>().Position = new Point(x, y);
        group.AddComponent<BlockMoveController>();
        group.AddComponent<PartyComponent>();
        foreach (var type in components)
        {
            // These extra components are added after the grid, movement and party components, so
            // they can find those on the same object.
            group.AddComponent(type);
        }
        return group;
    }
}
