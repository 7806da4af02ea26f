/*
 * Runs a turn-based dungeon adventure as a per-frame state machine. Update dispatches on the mode,
 * and in Adventure mode a phase cycle runs WaitForUser, UpdatePlayer, WaitForCompletion, Begin,
 * Update, WaitForCompletion, End and back to WaitForUser, broadcasting a message from
 * UpdatePlayer, Begin, Update and End. The End phase checks for wiped parties, starts at most one
 * battle or one item interaction, and otherwise closes the turn. Other code feeds back into the
 * cycle through UserActed, BattleOver and EndAdventure, while grid enter and exit events are
 * passed on to interactive objects on the affected cell. Rewards, dialogs and player focus are
 * helpers used along the way.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;

using UnityEngine;

using System.Linq;

/// <summary>
/// Awake takes the BattleManager from this same object and keeps it disabled outside battles.
/// </summary>
[RequireComponent(typeof(BattleManager))]
public class TurnManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; any later TurnManager destroys its own GameObject in
    /// Awake.
    /// </summary>
    public static TurnManager Instance { get; private set; }
    public int MaxDemoLevel = 6;

    public Shader TransparentShader;

    /// <summary>
    /// Seconds the WaitForUser phase waits before advancing on its own; zero turns the timeout off.
    /// </summary>
    public float TimeLimit;
    public bool EnableLogging;

    /// <summary>
    /// One-shot callback: CleanupAdventure invokes it with the result and then clears it, so it has
    /// to be assigned again for each adventure.
    /// </summary>
    public Action<AdventureResult> OnEndAdventure;

    public UIDialog Dialog;
    public LevelUpDialogUI LevelUpDialog;

	/// <summary>
	/// Accumulates frame time during WaitForUser and is reset when End closes a turn, so the
	/// timeout counts from the end of the previous turn.
	/// </summary>
	private float m_timer;
	/// <summary>
	/// Turn counter, raised each time WaitForUser advances; read only by the log lines.
	/// </summary>
	private int m_turn;
	/// <summary>
	/// Latched by UserActed during WaitForUser and consumed when that phase advances.
	/// </summary>
	private bool m_userActed;
	private int m_monsterCollisionMask;
    private BlockGridManager m_grid;

    public AdventureType AdventureType;

    private BattleManager m_battleManager;

    /// <summary>
    /// m_nextPhase is where WaitForCompletion goes once nothing is moving; each phase that enters
    /// WaitForCompletion sets it first.
    /// </summary>
    private TurnPhases m_phase, m_nextPhase;
    
    /// <summary>
    /// Players are recognised only by the "Player" tag, which the battle, reward and grid logic
    /// rely on to tell players from creatures.
    /// </summary>
    public bool IsPlayer(GameObject obj)
    {
        return (obj.CompareTag("Player"));
    }

	/// <summary>
	/// Callers get null outside battles, because the manager is disabled except between BeginBattle
	/// and BattleOver.
	/// </summary>
	public BattleManager BattleManager
    {
        get
        {
            return m_battleManager.enabled ? m_battleManager : null;
        }
    }

	public TurnModes m_mode;
    public TurnModes Mode
    {
        get { return m_mode; }
        set { m_mode = value; }
    }

    bool m_paused;
    public bool Paused
    {
        get { return m_paused; }
        set { m_paused = value; }
    }

	void Awake()
	{
        if (null != Instance)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;

		// Raycasts with this mask hit every layer except MonsterInfo; if MonsterInfo is layer 9,
		// the mask is ~(1 << 9). If the name is missing, NameToLayer returns -1 and C# masks the
		// shift count, so bit 31 is cleared instead.
		m_monsterCollisionMask = ~(1 << LayerMask.NameToLayer("MonsterInfo"));

        m_timer = 0.0f;
        m_turn = 0;
        m_userActed = false;
        m_adventureResult = AdventureResult.None;

		// The grid comes from the scene object named Dungeon, and its events are subscribed right
		// below, so that object has to exist when this wakes.
		m_grid = GameObject.Find("Dungeon").GetComponent<BlockGridManager>();
		if (null == m_grid)
		{
			Debug.LogError("No grid manager found");
		}

		// Each grid event first notifies the items on the cell for any object, then repeats with
		// the player-specific call when the mover is tagged Player.
		m_grid.OnExit += (GridTransform obj, Point pos) =>
						{
							OnObjectExited(obj.gameObject, pos);
							if (IsPlayer(obj.gameObject))
							{
								OnPlayerExited(obj.gameObject, pos);
							}
						};

		m_grid.OnEnter += (GridTransform obj, Point pos) =>
						{
							OnObjectEnter(obj.gameObject, pos);
							if (IsPlayer(obj.gameObject))
							{
								OnPlayerEnter(obj.gameObject, pos);
							}
						};

		m_grid.OnEntered += (GridTransform obj, Point pos) =>
						{
							OnObjectEntered(obj.gameObject, pos);
							if (IsPlayer(obj.gameObject))
							{
								OnPlayerEntered(obj.gameObject, pos);
							}
						};

		m_battleManager = GetComponent<BattleManager>();
		if (null == m_battleManager)
		{
			Debug.LogError("No battle manager found");
		}
        // Starting disabled makes the BattleManager property return null until the End phase
        // begins a battle.
        m_battleManager.enabled = false;

        m_timer = 0.0f;
        // The first turn starts at Begin, so the world updates once before the game waits for
        // input.
        m_phase = TurnPhases.Begin;
        m_mode = TurnModes.Adventure;
        AdventureType = AdventureType.Dungeon;
    }

    /// <summary>
    /// Re-enabling restarts at Begin in Adventure mode and clears any pending adventure result, so
    /// a result that Update had not yet acted on is dropped.
    /// </summary>
    void OnEnable()
    {
        m_timer = 0.0f;
        m_mode = TurnModes.Adventure;
        m_phase = TurnPhases.Begin;
        m_adventureResult = AdventureResult.None;
        m_buyScreenShown = false;
    }

    void GameLoaded()
    {
        Mode = TurnModes.Adventure;
    }

    void GameModeChanged()
    {
        Mode = TurnModes.Adventure;
    }

	void Update()
	{
        // Pausing halts everything, the turn timer included, because the timer only advances
        // inside UpdateTurnPhase.
        if (Paused)
            return;

        // There is no Battle case, so the turn machine stands still during a battle until
        // BattleOver switches the mode back to Adventure.
        switch (m_mode)
        {
            case TurnModes.Adventure:
                // A result recorded by EndAdventure is acted on here, one frame later, by way of
                // EndAdventure mode, not inside the call that recorded it.
                if (m_adventureResult != AdventureResult.None)
                {
                    m_mode = TurnModes.EndAdventure;
                }
                else
                {
                    UpdateTurnPhase();
                }
                break;

            case TurnModes.Interact:
                UpdateInteractiveItem();
                break;

            // Does nothing; this mode lasts until other code changes Mode.
            case TurnModes.InteractUI:
                {
                    
                }
                break;

            case TurnModes.EndAdventure:

                // Cleanup receives the result before it is reset. Solo town dungeons then return
                // to Town, and other adventures return to World unless the game is already in
                // Extro.
                CleanupAdventure(m_adventureResult);
                m_adventureResult = AdventureResult.None;
                m_mode = TurnModes.Adventure;
                if (AdventureType == AdventureType.SoloDungeonTown)
                {
                    Game.SetMode(GameMode.Town);
                }
                else if (Game.CurrentMode != GameMode.Extro)
                {
                    Game.SetMode(GameMode.World);
                }

                break;
        }
    }

	void UpdateTurnPhase()
    {
        switch (m_phase)
        {
            case TurnPhases.WaitForUser:
                {
                    bool act = m_userActed;

                    // Example: with TimeLimit 5 and a frame time of 0.02 s, the turn advances on
                    // its own after 250 frames with no action.
                    if (0.0f != TimeLimit)
                    {
                        m_timer += Time.deltaTime;
                        if (m_timer >= TimeLimit)
                        {
                            act = true;
                            if (EnableLogging)
                            {
                                Debug.Log("Turn Timeout");
                            }
                        }
                    }

                    if (act)
                    {
                        m_userActed = false;
                        // A timeout and a real action are handled alike: both count a turn and
                        // move on to UpdatePlayer.
                        ++m_turn;
                        m_phase = TurnPhases.UpdatePlayer;

                        if (EnableLogging)
                        {
                            Debug.Log("Turn " + m_turn + ": " + m_phase);
                        }
                    }
                    break;
                }
            case TurnPhases.UpdatePlayer:
                {
                    Game.BroadcastMessage("UpdatePlayerTurn");
                    // After the players' step, wait for movement to stop, then run Begin for the
                    // rest of the world.
                    m_phase = TurnPhases.WaitForCompletion;
                    m_nextPhase = TurnPhases.Begin;
                    if (EnableLogging)
                    {
                        Debug.Log("Turn " + m_turn + ": " + m_phase);
                    }
                    break;
                }
            case TurnPhases.Begin:
                {
                    Game.BroadcastMessage("BeginTurn");
                    m_phase = TurnPhases.Update;
                    if (EnableLogging)
                    {
                        Debug.Log("Turn " + m_turn + ": " + m_phase);
                    }
                    break;
                }
            case TurnPhases.Update:
                {
                    Game.BroadcastMessage("UpdateTurn");
                    m_phase = TurnPhases.WaitForCompletion;
                    m_nextPhase = TurnPhases.End;
                    if (EnableLogging)
                    {
                        Debug.Log("Turn " + m_turn + ": " + m_phase);
                    }
                    break;
                }

            case TurnPhases.WaitForCompletion:
                {
                    // Scans every GameObject each frame and returns on the first
                    // BlockMoveController still moving, so the phase holds until all movement has
                    // finished; with nothing moving it advances at once.
                    var objs = FindObjectsOfType(typeof(GameObject));
                    foreach (GameObject obj in objs)
                    {
                        var mover = obj.GetComponent<BlockMoveController>();
                        if (null != mover && mover.IsMoving())
                        {
                            return;
                        }
                    }

                    m_phase = m_nextPhase;

                    if (EnableLogging)
                    {
                        Debug.Log("Turn " + m_turn + ": " + m_phase);
                    }
                    break;
                }

            case TurnPhases.End:
                {
                    // Every party with no living members is counted before the adventure ends, and
                    // each of its active members is charged one MissionFailures point.
                    bool teamObliterated = false;
                    foreach (var p in Dungeon.Instance.Players)
                    {
                        var party = p.GetComponent<PartyComponent>().Party;
                        if (0 == party.NumLivingMembers)
                        {
                            teamObliterated = true;
                            foreach (Character c in party.ActiveMembers)
                            {
                                c.Info.AdjustValue("MissionFailures", 1);
                            }
                        }
                    }
                    if (teamObliterated)
                    {
                        EndAdventure(AdventureResult.PartyDestroyed);
                        // Breaking leaves the phase at End; on the next frame Update sees the
                        // recorded result and switches to EndAdventure mode.
                        break;
                    }

                    var objs = m_grid.AllObjectInLayer((int)GameManager.Layers.CreatureMask);
                    foreach (var monster in objs)
                    {
                        // Casting truncates toward zero, so only whole-axis facings reach a
                        // neighbour: at (3,0,4) facing (0,0,1) the cell checked is (3,5), while a
                        // diagonal component of 0.707 becomes 0.
                        int next_x = (int)monster.transform.position.x + (int)monster.transform.forward.x;
                        int next_z = (int)monster.transform.position.z + (int)monster.transform.forward.z;

                        var list = m_grid.FindObjects(new Point(next_x, next_z), GameManager.Layers.CreatureMask);
                        if (list.Count > 0)
                        {
                            // Only the first object on that cell counts. player is whichever of
                            // the two is tagged Player, checking the occupant first, and opponent
                            // is the other; if neither is a player, nothing happens.
                            GameObject player = IsPlayer(list[0]) ? list[0] : (IsPlayer(monster) ? monster : null);
                            GameObject opponent = list[0] == player ? monster : list[0];

                            if (null != player)
                            {
                                var pc = player.GetComponent<PlayerController>();

                                // A player whose controller is disabled is sitting out and can't
                                // be drawn into a new battle here.
                                if (!pc.enabled)
                                    continue;


                                // Anything off the MonsterInfo layer within one unit ahead, cast
                                // from half a unit up, blocks the battle.
                                Ray ray = new Ray(monster.transform.position + new Vector3(0, 0.5f, 0), monster.transform.forward);
                                RaycastHit hit;

                                if (Physics.Raycast(ray, out hit, 1.0f, m_monsterCollisionMask))
                                {
                                    if (EnableLogging)
                                    {
                                        Debug.Log(string.Format("{0}: Battle blocked by {1}", monster, hit.collider.gameObject));
                                    }
                                }
                                else if (null != opponent.GetComponent<MonsterWander>())
                                {
                                    if (EnableLogging)
                                    {
                                        Debug.Log(string.Format("Battle: {0} vs {1}", list[0], monster));
                                    }

                                    // A battle needs a MonsterWander on the opponent; its
                                    // GroupType decides whether the player may be set aside.
                                    var mw = opponent.GetComponent<MonsterWander>();
                                    if (mw.GroupType == MonsterGroupType.Small)
                                    {
                                        // Against a Small group with more than one active player,
                                        // this player is set aside: its controller is disabled
                                        // and, if it had focus, focus passes cyclically to the
                                        // next enabled player. Example: players A, B, C with A
                                        // focused and B disabled; index 0 steps to 1 (disabled),
                                        // then to 2, so C gets focus. The loop ends because
                                        // numActive above one guarantees another enabled player.
                                        int numActive = Dungeon.Instance.Players.Sum(p => p.GetComponent<PlayerController>().enabled ? 1 : 0);
                                
                                        if (numActive > 1)
                                        {
				                            pc.enabled = false;
				                            if (Dungeon.Instance.GetActivePlayer() == player.transform)
				                            {
				                                int index = Dungeon.Instance.Players.IndexOf(player.transform);
				                                do
				                                {
				                                    index = (index + 1) % Dungeon.Instance.Players.Count;
				                                }
				                                while (!Dungeon.Instance.Players[index].GetComponent<PlayerController>().enabled);
				                                SetFocusPlayer(Dungeon.Instance.Players[index].transform);
				                            }
                                            continue;
                                        }
                                    }

                                    m_battleManager.enabled = true;
                                    // The third argument is the non-player side; the fourth is
                                    // always the object whose facing found the contact, since both
                                    // branches of that conditional yield monster.
                                    m_battleManager.BeginBattle(this, player, monster == player ? list[0] : monster, monster == player ? player : monster);
                                    m_mode = TurnModes.Battle;

                                    // For a Small group, every player set aside earlier is
                                    // re-enabled and added to this battle with the arguments true
                                    // and 50.
                                    if (mw.GroupType == MonsterGroupType.Small)
                                    {
                                        foreach (var p in Dungeon.Instance.Players)
                                        {
                                            var pc2 = p.GetComponent<PlayerController>();
                                            if (!pc2.enabled)
                                            {
                                                pc2.enabled = true;
                                                m_battleManager.AddPlayerToBattle(p.gameObject, true, 50);
                                            }

                                        }
                                    }
                                    SetFocusPlayer(player.transform);
                                    // Only one battle starts per End phase; BattleOver brings the
                                    // turn back to End once the battle finishes.
                                    return;
                                }
                            }
                        }
                    }

                    // Reached only when no battle started. The first item whose Interact returns
                    // true takes over in Interact mode, and the phase stays at End, so once the
                    // interaction finishes the End checks run again before the turn closes.
                    foreach (var p in Dungeon.Instance.Players)
                    {
                        var objects = m_grid.FindObjects(p.GetComponent<GridTransform>().Position, GameManager.Layers.ItemMask);
                        if (objects.Count > 0)
                        {
                            foreach (var obj in objects)
                            {
                                var item = obj.GetComponent<InteractiveObject>();
                                if (item.Interact(p.gameObject))
                                {
                                    SetFocusPlayer(p);
                                    if (EnableLogging)
                                    {
                                        Debug.Log(string.Format("Interaction: {0} with {1}", item, p.gameObject));
                                    }
                                    m_mode = TurnModes.Interact;
                                    m_interactiveItem = item;
                                    m_interactiveItem.enabled = true;
                                    return;
                                }
                            }
                        }
                    }

                    // The turn closes only here, and the timer restarts from this point.
                    Game.BroadcastMessage("EndTurn");
                    m_timer = 0.0f;
                    m_phase = TurnPhases.WaitForUser;

                    if (EnableLogging)
                    {
                        Debug.Log("Turn " + m_turn + ": " + m_phase);
                    }
                    break;
                }
        }
    }

    InteractiveObject m_interactiveItem;
    bool m_buyScreenShown;

    /// <summary>
    /// Starts an interaction for the active player outside the turn cycle, in any mode and without
    /// touching the phase; if Interact returns false, nothing changes.
    /// </summary>
    public void ForceInteraction(InteractiveObject i)
    {
        GameObject player = Dungeon.Instance.GetActivePlayer().gameObject;
        if (i.Interact(player))
        {
            if (EnableLogging)
            {
                Debug.Log(string.Format("Interaction: {0} with {1}", i, player));
            }
            m_mode = TurnManager.TurnModes.Interact;
            m_interactiveItem = i;
            m_interactiveItem.enabled = true;
        }
    }

    /// <summary>
    /// Calls Interact every frame while in Interact mode; the first false, or a missing item,
    /// disables the item and returns to Adventure. UserActed has an effect only in WaitForUser, and
    /// after an End-phase interaction the phase is still End.
    /// </summary>
    void UpdateInteractiveItem()
    {
        GameObject player = Dungeon.Instance.GetActivePlayer().gameObject;
        if ((null == m_interactiveItem) || !m_interactiveItem.Interact(player))
        {
            if (null != m_interactiveItem)
            {
                m_interactiveItem.enabled = false;
            }
            m_interactiveItem = null;

            m_mode = TurnManager.TurnModes.Adventure;
            UserActed();
        }
    }

    AdventureResult m_adventureResult;

    /// <summary>
    /// Only records the result; the cleanup and mode change happen later in Update, and a second
    /// call made before then overwrites the first.
    /// </summary>
    public void EndAdventure(AdventureResult success)
    {
        GoogleAnalytics.LogEvent("endAdventure", success.ToString());
        m_adventureResult = success;
    }

    /// <summary>
    /// Ends each buff, then clears buffs, effects and status for every active member of every
    /// player party. parties holds the matching WorldParty for each player, in player order, for
    /// the notifications below.
    /// </summary>
    public void CleanupAdventure(AdventureResult success)
    {
		var parties = new List<WorldParty>();
		foreach (var p in Dungeon.Instance.Players)
        {
			var party = p.GetComponent<PartyComponent>().Party;
            parties.Add(Game.World.Parties.Find(wp => wp.Party == party));

            foreach (Character c in party.ActiveMembers)
            {
                foreach (var buff in c.Buffs)
                {
                    buff.End(c);
                }

                c.StatusEffects = StatusEffects.None;
                c.Buffs.Clear();
                c.Effects.Clear();
            }
        }

        if (AdventureType == AdventureType.Dungeon)
        {
            // A boss wipe, or any wipe in a dungeon with more than one tower, heals each wiped
            // party's members, returns them to the first town and empties its member slots; a
            // plain wipe otherwise leaves a tombstone.
            if (success == AdventureResult.PartyDestroyedBoss || (success == AdventureResult.PartyDestroyed && Dungeon.Instance.NumTowers > 1))
            {
                foreach (var p in Dungeon.Instance.Players)
                {
                    var party = p.GetComponent<PartyComponent>().Party;
                    if (0 == party.NumLivingMembers)
                    {
                        foreach (var c in party.ActiveMembers)
                        {
                            c.Heal();
                        }

                        Game.World.Towns.First().DisassembleParty(party.ActiveMembers);

                        for (int i = 0; i < party.NumMembers; ++i)
                        {
                            party.Members[i] = null;
                        }
                    }
                    else
                    {
                    }
                }
            }
            else if (success == AdventureResult.PartyDestroyed)
            {
                Dungeon.Instance.CreateTombstone();
            }

            for (int i = 0; i < Game.World.Objects.Count; ++i)
            {
                var wo = Game.World.Objects[i];
                if (wo is DungeonWorldObject)
                {
                    var dwo = wo as DungeonWorldObject;
                    dwo.AdventureEnded(parties, success);
                    if (dwo.DestroyOnExit && dwo.Cleared)
                    {
                        // Stepping i back revisits this slot, which fits only when AdventureEnded
                        // has removed the object from Game.World.Objects and let the next one
                        // shift into slot i.
                        --i;
                    }
                }
            }
        }

        if (null != OnEndAdventure)
        {
            OnEndAdventure(success);
            OnEndAdventure = null;
        }
    }

    public void GiveReward(TownResources resources, List<Item> items, int xp, bool all)
    {
        // The dungeon's Treasure keeps a tally of the adventure's take on top of the world totals
        // below; with no dungeon, only world resources, inventory and fame change.
        if (null != Dungeon.Instance)
        {
            if (null != resources)
            {
                Dungeon.Instance.Treasure.Resources += resources;
            }
            if (null != items)
            {
                Dungeon.Instance.Treasure.Items.Items.AddRange(items);
            }
            Dungeon.Instance.Treasure.Xp += xp;
        }

        if (null != resources)
        {
            Game.World.Resources += resources;
        }
        if (null != items)
        {
            Game.Inventory.AddRange(items);
        }

        // With no dungeon the loop runs over an empty list, so no party gains XP.
        foreach (var p in null != Dungeon.Instance ? Dungeon.Instance.Players : new List<Transform>())
        {
            Party party = null;

            var php = p.GetComponent<PlayerHud>();
            // With all false, XP goes only to parties whose PlayerHud is enabled; SetFocusPlayer
            // enables just the focused player's HUD.
            if (php.enabled || all)
            {
                party = php.Party;
            }

            if (null != party)
            {
                // Rounds up: 10 XP over 3 living members gives (10 + 2) / 3 = 4 each.
                int xpEach = (xp + party.NumLivingMembers - 1) / party.NumLivingMembers;

                foreach (Character c in party.LivingMembers.Reverse())
                {
                    // Scales by the class percentage with the multiply done first, so 4 XP with
                    // XpModifier 150 gives 4 * 150 / 100 = 6.
                    c.XP += xpEach * c.Class.XpModifier / 100;

                    // Opens a dialog for each character at or over NextLevelXP, so one reward can
                    // level several characters.
                    if (c.XP >= c.NextLevelXP)
                    {
                        LevelUpDialogUI d = UIManager.ShowDialog(LevelUpDialog) as LevelUpDialogUI;
                        d.Character = c;
                    }
                }
            }
        }

        // Fame is a truncated quarter of the raw xp, however many parties shared it: 10 XP gives
        // 2.
        Game.AddFame(xp / 4);
    }

    public void ShowRewardSimple(string msg, TownResources resources, List<Item> items, int xp)
    {
        ShowRewardSimple(msg, resources, items, xp, false);
    }

    public void ShowRewardSimpleAll(string msg, TownResources resources, List<Item> items, int xp)
    {
        ShowRewardSimple(msg, resources, items, xp, true);
    }


    /// <summary>
    /// Writes the message and each non-blank line of the treasure description to the message log,
    /// then grants the reward at once with no dialog.
    /// </summary>
    void ShowRewardSimple(string msg, TownResources resources, List<Item> items, int xp, bool all)
    {
        // An empty msg skips its own log line.
        if (string.Empty != msg)
        {
            MessageLog.AddMessage(msg);
        }

        string[] rewards = GameUIEx.GetTreasureDescription(resources, items, xp).Split(new char[] { '\n' });
        foreach (string r in rewards)
        {
            var r2 = r.Trim();
            if (string.Empty != r2)
            {
                MessageLog.AddMessage(r2);
            }
        }

        GiveReward(resources, items, xp, all);
    }

    public void ShowReward(string title, TownResources resources, List<Item> items, int xp)
    {
        ShowReward(title, string.Empty, string.Empty, resources, items, xp, null);
    }

    public void ShowReward(string title, string prefix, string suffix, TownResources resources, List<Item> items, int xp)
    {
        ShowReward(title, prefix, suffix, resources, items, xp, null);
    }

    /// <summary>
    /// The reward is granted only when the dialog reports a choice, whatever the result string, and
    /// onDone runs after the grant. The text is the prefix, a newline when the prefix is non-empty,
    /// the description, a newline, then the suffix.
    /// </summary>
    public void ShowReward(string title, string prefix, string suffix, TownResources resources, List<Item> items, int xp, Action onDone)
    {
        AdventureDialogUI d = UIManager.ShowDialog(Dialog) as AdventureDialogUI;
        d.Title = title;
        d.Text = prefix;
        if (prefix != string.Empty)
        {
            d.Text += "\n";
        }
        d.Text += GameUIEx.GetTreasureDescription(resources, items, xp) + "\n" + suffix;
        d.OnChoice =
            (string result) =>
            {
                GiveReward(resources, items, xp, false);
                if (null != onDone)
                {
                    onDone();
                }
            };
    }

    public void ShowDialog(string title, string text, Action<string> onChoice)
    {
        AdventureDialogUI d = UIManager.ShowDialog(Dialog) as AdventureDialogUI;
        d.Title = title;
        d.Text = text;
        // Unlike ShowDialogYesNo, Buttons is set to null; the chosen result string goes straight
        // to onChoice.
        d.Buttons = null;
        d.OnChoice = onChoice;
    }

    public void ShowDialogYesNo(string title, string text, Action<string> onChoice)
    {
        AdventureDialogUI d = UIManager.ShowDialog(Dialog) as AdventureDialogUI;
        d.Title = title;
        d.Text = text;
        // Cancel is listed before Ok; onChoice receives whichever result the dialog reports.
        d.Buttons = new ButtonInfo[] { GameUI.CancelButton, GameUI.OkButton };
        d.OnChoice = onChoice;
    }

    public void BattleOver(bool playerWins)
    {
        foreach (var p in m_battleManager.PlayerObjects)
        {
            // Each participant's HUD is reset and only combat-only buffs end; the other buffs last
            // until CleanupAdventure.
            p.GetComponent<PlayerHud>().Reset();

            var party = p.GetComponent<PartyComponent>().Party;
            foreach (Character c in party.ActiveMembers)
            {
                foreach (var buff in c.Buffs)
                {
                    if (buff.CombatOnly)
                    {
                        buff.End(c);
                    }
                }

                // Every active member of each battle party gets a Victories or Defeats point.
                if (playerWins)
                {
                    c.Info.AdjustValue("Victories", 1);
                }
                else
                {
                    c.Info.AdjustValue("Defeats", 1);
                }
            }
        }

        m_mode = TurnModes.Adventure;
        // The End check runs again only after the beaten group's destroy has taken effect.
        m_phase = TurnPhases.WaitForCompletion;
        m_nextPhase = TurnPhases.End;
        // The property now returns null again, but PlayerObjects and EnemyObjects are still read
        // from the field below.
        m_battleManager.enabled = false;

        MessageLog.ClearStatus();

        if (playerWins)
        {
            // A boss win grants nothing here, though the enemy objects are still destroyed below.
            if (m_battleManager.BossBattle)
            {
            }
            else
            {
                int regularXpValue = 0;
                int goldValue = 0;
                var items = new List<Item>();

                foreach (var m in m_battleManager.EnemyObjects)
                {
                    var party = m.GetComponent<PartyComponent>().Party;

                    foreach (Monster monster in party.ActiveMembers)
                    {
                        regularXpValue += monster.MonsterClass.GetXpValue(monster.Level);

                        int gold = monster.MonsterClass.GetGoldValue(monster.Level);
                        // Gold varies about the class value: a base of 10 gives bounds of
                        // ceil(7.5) = 8 and ceil(12.5) = 13.
                        goldValue += MyRandom.Range(Mathf.CeilToInt(gold * 0.75f), Mathf.CeilToInt(gold * 1.25f));

                        float dropChance = monster.MonsterClass.GetItemDropRate(monster.Level);
                        if (MyRandom.Value < dropChance)
                        {
                            // Random drops use the class level, not the monster's own: class level
                            // 5 gives items of level 4 to 5, or 4 to 6 in one roll out of ten.
                            int minLevel = monster.MonsterClass.Level - 1;
                            int maxLevel = monster.MonsterClass.Level;
                            if (MyRandom.Value < 0.1f)
                            {
                                ++maxLevel;
                            }

                            items.Add(ItemGenerator.GenerateRandomItem(minLevel, maxLevel));
                        }

                        // Each listed droppable is rolled on its own, so one monster can drop
                        // several items.
                        foreach (var di in monster.MonsterClass.DroppableItems)
                        {
                            if (MyRandom.Value < di.DropRate)
                            {
                                var item = ItemGenerator.Instantiate<Item>(di.Item);
                                items.Add(item);
                            }
                        }
                    }
                }

                TownResources reward = new TownResources()
                {
                    Gold = goldValue
                };

				// The wizard power adjusts the XP first, then the difficulty scales that result.
				regularXpValue = Game.CurrentWizard.ApplyPower(regularXpValue);
				regularXpValue = Game.Difficulty.AdjustXp(regularXpValue);

                ShowReward("Victory!", reward, items, regularXpValue);
            }

            foreach (GameObject m in m_battleManager.EnemyObjects)
            {
                Destroy(m);
            }
        }
        else
        {
            // A loss ends the whole adventure and leaves the enemy objects in place.
            if (m_battleManager.BossBattle)
            {
                EndAdventure(AdventureResult.PartyDestroyedBoss);
            }
            else
            {
                EndAdventure(AdventureResult.PartyDestroyed);
            }
        }
    }

    public enum TurnModes
    {
        Adventure,
        Battle,
        Interact,
        InteractUI,
        EndAdventure,
    }

    /// <summary>
    /// The declared order isn't the run order: the cycle starts at Begin and loops from End back to
    /// WaitForUser.
    /// </summary>
    private enum TurnPhases
    {
        WaitForUser,
        UpdatePlayer,
        Begin,
        Update,
        WaitForCompletion,
        End,
    }

    /// <summary>
    /// Counts only during WaitForUser; calls made in any other phase are dropped, not queued.
    /// </summary>
    public void UserActed()
    {
        if (TurnPhases.WaitForUser == m_phase)
        {
            m_userActed = true;
        }
    }

    /// <summary>
    /// This and the next five handlers pass a grid event to each InteractiveObject in the item
    /// layer at the given cell, skipping objects there that lack one.
    /// </summary>
    void OnPlayerEnter(GameObject obj, Point pos)
    {
        var list = m_grid.FindObjects(pos, GameManager.Layers.ItemMask);
        foreach (var idObj in list)
        {
            var input = idObj.GetComponent<InteractiveObject>();
            if (null != input)
            {
                input.OnPlayerEnter(obj);
            }
        }
    }

    void OnPlayerEntered(GameObject obj, Point pos)
    {
        var list = m_grid.FindObjects(pos, GameManager.Layers.ItemMask);
        foreach (var idObj in list)
        {
            var input = idObj.GetComponent<InteractiveObject>();
            if (null != input)
            {
                input.OnPlayerEntered(obj);
            }
        }
    }

    void OnPlayerExited(GameObject obj, Point pos)
    {
        var list = m_grid.FindObjects(pos, GameManager.Layers.ItemMask);
        foreach (var idObj in list)
        {
            var input = idObj.GetComponent<InteractiveObject>();
            if (null != input)
            {
                input.OnPlayerExited(obj);
            }
        }
    }

    /// <summary>
    /// The object variants run for every mover, players included, before the player variants.
    /// </summary>
    void OnObjectEnter(GameObject obj, Point pos)
    {
        var list = m_grid.FindObjects(pos, GameManager.Layers.ItemMask);
        foreach (var idObj in list)
        {
            var input = idObj.GetComponent<InteractiveObject>();
            if (null != input)
            {
                input.OnObjectEnter(obj);
            }
        }
    }

    void OnObjectEntered(GameObject obj, Point pos)
    {
        var list = m_grid.FindObjects(pos, GameManager.Layers.ItemMask);
        foreach (var idObj in list)
        {
            var input = idObj.GetComponent<InteractiveObject>();
            if (null != input)
            {
                input.OnObjectEntered(obj);
            }
        }
    }

    void OnObjectExited(GameObject obj, Point pos)
    {
        var list = m_grid.FindObjects(pos, GameManager.Layers.ItemMask);
        foreach (var idObj in list)
        {
            var input = idObj.GetComponent<InteractiveObject>();
            if (null != input)
            {
                input.OnObjectExited(obj);
            }
        }
    }

    public void SetFocusPlayer(Transform focusPlayer)
    {
        // The map state comes from the HUD enabled before the switch, the last one if several are
        // enabled, so the map stays open or closed across a focus change.
        bool showMap = false;
        foreach (var p in Dungeon.Instance.Players)
        {
            PlayerHud hud = p.GetComponent<PlayerHud>();
            if (hud.enabled)
            {
                showMap = hud.GetComponent<MapUI>().enabled;
            }
        }

        foreach (var p in Dungeon.Instance.Players)
        {
            var hud = p.GetComponent<PlayerHud>();
            if (focusPlayer == p)
            {
                hud.enabled = true;

                // The camera is found by the MainCamera tag and moved to the new focus by its
                // CameraTransitionManager.
                GameObject cam = GameObject.FindGameObjectWithTag("MainCamera");
                var tran = cam.GetComponent<CameraTransitionManager>();
                tran.TransitionTo(p);
                
                if (showMap)
                {
                    hud.GetComponent<MapUI>().enabled = showMap;
                    hud.GetComponent<MapUI>().PlayerTransform = p.GetComponent<GridTransform>();
                }
            }
            else
            {
                // If focusPlayer isn't among the players, every HUD and map ends up disabled.
                hud.enabled = false;
                hud.GetComponent<MapUI>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Returns null, so no schema is supplied.
    /// </summary>
    public XmlSchema GetSchema()
    {
        return null;
    }
}
