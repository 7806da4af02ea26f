using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the game shows: the dungeon, the world map, a town or the ending.
/// </summary>
public enum GameMode
{
    Adventure,
    World,
    Town,
    Extro,
}

/// <summary>
/// The game's global state: its mode, the world, the inventory and the player's fame.
/// </summary>
public static class Game
{
    private static World s_world = new World();
    private static List<Item> s_inventory = new List<Item>();
    private static Wizard s_wizard = new Wizard();
    private static Difficulty s_difficulty = new Difficulty();
    private static int s_fame;
    private static int s_treasureFound;

    /// <summary>
    /// The current mode.
    /// </summary>
    public static GameMode CurrentMode { get; private set; }

    /// <summary>
    /// The world with its towns, parties and objects.
    /// </summary>
    public static World World
    {
        get { return s_world; }
        set { s_world = value; }
    }

    /// <summary>
    /// The items the player carries.
    /// </summary>
    public static List<Item> Inventory
    {
        get { return s_inventory; }
    }

    /// <summary>
    /// The player's wizard, whose power scales XP.
    /// </summary>
    public static Wizard CurrentWizard
    {
        get { return s_wizard; }
    }

    /// <summary>
    /// The difficulty, which scales XP.
    /// </summary>
    public static Difficulty Difficulty
    {
        get { return s_difficulty; }
    }

    /// <summary>
    /// The fame gathered so far.
    /// </summary>
    public static int Fame
    {
        get { return s_fame; }
    }

    /// <summary>
    /// The fame level: one for every 100 fame.
    /// </summary>
    public static int FameLv
    {
        get { return s_fame / 100; }
    }

    /// <summary>
    /// How many chests were opened.
    /// </summary>
    public static int TreasuresFound
    {
        get { return s_treasureFound; }
    }

    /// <summary>
    /// Switches the mode and tells every object.
    /// </summary>
    public static void SetMode(GameMode mode)
    {
        CurrentMode = mode;
        BroadcastMessage("GameModeChanged");
    }

    /// <summary>
    /// Sends a message to every active root object and its children.
    /// </summary>
    public static void BroadcastMessage(string methodName)
    {
        foreach (GameObject obj in Object.FindObjectsOfType(typeof(GameObject)))
        {
            if (null == obj.transform.parent)
            {
                obj.BroadcastMessage(methodName);
            }
        }
    }

    public static void AddFame(int fame)
    {
        s_fame += fame;
    }

    public static void TreasureFound()
    {
        ++s_treasureFound;
    }

    /// <summary>
    /// Starts a new game: a new world and inventory, no fame.
    /// </summary>
    public static void Reset()
    {
        s_world = new World();
        s_inventory = new List<Item>();
        s_wizard = new Wizard();
        s_difficulty = new Difficulty();
        s_fame = 0;
        s_treasureFound = 0;
        CurrentMode = GameMode.Adventure;
    }
}
