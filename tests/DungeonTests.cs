/*
 * Tests grid movement, turn phases, tile events, monster turns, camera and dialogs in the dungeon
 * scene. Probe is an interactive object that logs each hook and turn message it receives. Its
 * Interact keeps the turn while Turns, counted down on every call, is above zero. Start builds the
 * dungeon and keeps the two party transforms in A and B. It then adds a probe at the given cell
 * and clears the probe's log after 50 frames, so each test sees only what its own actions cause.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DungeonTests : TestScene
{
    public class Probe : InteractiveObject
    {
        public List<string> Log = new List<string>();
        public int Turns;
        /// <summary>
        /// With the post-decrement, this returns true while Turns was above zero before the call,
        /// so Turns = 1 allows one interaction.
        /// </summary>
        public override bool Interact(GameObject p) { return Turns-- > 0; }
        public override void OnPlayerEnter(GameObject o) { Log.Add("PlayerEnter"); }
        public override void OnPlayerEntered(GameObject o) { Log.Add("PlayerEntered"); }
        public override void OnPlayerExited(GameObject o) { Log.Add("PlayerExited"); }
        public override void OnObjectEnter(GameObject o) { Log.Add("ObjectEnter"); }
        public override void OnObjectEntered(GameObject o) { Log.Add("ObjectEntered"); }
        public override void OnObjectExited(GameObject o) { Log.Add("ObjectExited"); }
        /// <summary>
        /// These are private, so they are reached by message name, as with
        /// Game.BroadcastMessage("UpdateTurn") below.
        /// </summary>
        void UpdatePlayerTurn() { Log.Add("UpdatePlayerTurn"); }
        void BeginTurn() { Log.Add("BeginTurn"); }
        void UpdateTurn() { Log.Add("UpdateTurn"); }
        void EndTurn() { Log.Add("EndTurn"); }
    }

    private Transform A, B;

    private static void Act(string caption)
    {
        Host.Click(caption);
        Host.Run(60);
    }

    // The dungeon with a chest-like probe at (x, y), after the first turn.
    private Probe Start(int x, int y)
    {
        Program.BuildDungeon();
        A = Dungeon.Instance.Players[0];
        B = Dungeon.Instance.Players[1];
        var obj = new GameObject("Probe");
        // The probe is kept inactive while its components are added, then activated with
        // everything in place.
        obj.SetActive(false);
        obj.layer = (int)GameManager.Layers.Item;
        var gt = obj.AddComponent<GridTransform>();
        gt.Position = new Point(x, y);
        gt.InteractiveOnlyCollision = true;
        obj.AddComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
        var probe = obj.AddComponent<Probe>();
        obj.SetActive(true);
        Host.Run(50);
        probe.Log.Clear();
        return probe;
    }

    [Fact]
    public void MoveButtonRunsTheTurnPhasesAndTimeLimitAdvancesAlone()
    {
        var probe = Start(5, 5);
        // Five frames into the move, only the player-turn phase has run. UserActed lets the rest
        // of the turn follow.
        Host.Click("Forward");
        Host.Run(5);
        Assert.True(A.GetComponent<BlockMoveController>().IsMoving());
        Assert.Equal(new[] { "UpdatePlayerTurn" }, probe.Log);
        TurnManager.Instance.UserActed();
        Host.Run(60);
        Assert.Equal(new[] { "UpdatePlayerTurn", "BeginTurn", "UpdateTurn", "EndTurn" }, probe.Log);
        // With a 0.1 time limit, the next player turn starts without any input.
        TurnManager.Instance.TimeLimit = 0.1f;
        Host.Run(10);
        Assert.Equal("UpdatePlayerTurn", probe.Log[4]);
    }

    [Fact]
    public void ButtonsStepAndTurnRelativeToFacingAndStopAtWallsAndBlockers()
    {
        Start(1, 2);
        var gt = A.GetComponent<GridTransform>();
        Act("Turn Right");
        Assert.Equal(GridDirection.East, gt.Direction);
        // Ten frames into the step, the party is partway along z, between 1.1 and 1.9.
        Host.Click("Left");
        Host.Run(10);
        Assert.InRange(A.position.z, 1.1f, 1.9f);
        Host.Run(50);
        var cells = new List<Point> { gt.Position };
        foreach (var caption in new[] { "Left", "Back", "Right", "Forward", "Forward" })
        {
            Act(caption);
            cells.Add(gt.Position);
        }
        // Blocked by the wall at y = 2.5, then by party B at (2, 1).
        Assert.Equal("(1, 2)(1, 2)(0, 2)(0, 1)(1, 1)(1, 1)", string.Concat(cells));
        Assert.Equal(new Vector3(1, 0, 1), A.position);
        Assert.Contains("##...", Host.Screen);
        Assert.Contains("#@#..", Host.Screen);
        Act("Turn Left");
        Assert.Equal(GridDirection.North, gt.Direction);
    }

    [Fact]
    public void TileEventsAndInteractionsTakeOverTheTurn()
    {
        var probe = Start(1, 2);
        // A large Turns count keeps the probe interacting, so the turn stops in Interact mode
        // before EndTurn.
        probe.Turns = 1000;
        Act("Forward");
        // Entering the probe's cell raises the object and player enter events, then the entered
        // ones, before the turn phases.
        Assert.Equal(new[] { "ObjectEnter", "PlayerEnter", "ObjectEntered", "PlayerEntered", "UpdatePlayerTurn", "BeginTurn", "UpdateTurn" }, probe.Log);
        Assert.Equal(TurnManager.TurnModes.Interact, TurnManager.Instance.Mode);
        // Once Interact returns false, the mode falls back to Adventure.
        probe.Turns = 0;
        Host.Run(2);
        Assert.Equal(TurnManager.TurnModes.Adventure, TurnManager.Instance.Mode);
        Host.Run(50);
        probe.Log.Clear();
        // Leaving raises the exited events, then a full turn including EndTurn.
        Act("Back");
        Assert.Equal(new[] { "ObjectExited", "PlayerExited", "UpdatePlayerTurn", "BeginTurn", "UpdateTurn", "EndTurn" }, probe.Log);
        probe.Turns = 1;
        Host.Touch(probe.gameObject);
        Assert.Equal(TurnManager.TurnModes.Interact, TurnManager.Instance.Mode);
    }

    [Fact]
    public void MonsterGroupFacesAnAdjacentPartyOrStepsAtRandom()
    {
        Program.BuildDungeon();
        var near = GameObject.Find("Monsters 1").GetComponent<GridTransform>();
        var far = GameObject.Find("Monsters 2").GetComponent<GridTransform>();
        near.Position = new Point(0, 1);
        far.Position = new Point(4, 4);
        far.transform.position = new Vector3(4, 0, 4);
        // The turn manager is paused and UpdateTurn is sent by hand, so the monster groups take
        // exactly one turn.
        TurnManager.Instance.Paused = true;
        Host.Frame();
        Game.BroadcastMessage("UpdateTurn");
        Host.Run(20);
        // The adjacent group turns East and stays put. The far group steps to one of its four
        // neighbours, checked by finding its position string among the four candidates.
        Assert.Equal(GridDirection.East, near.Direction);
        Assert.Equal(new Point(0, 1), near.Position);
        Assert.Contains(far.Position.ToString(), "(4, 3)(4, 5)(3, 4)(5, 4)");
    }

    [Fact]
    public void FocusMovesHudMapAndCameraThroughATransition()
    {
        Start(5, 5);
        var cam = Camera.main;
        var transition = cam.GetComponent<CameraTransitionManager>();
        // Switching focus disables A's HUD and map, enables B's map and starts a camera
        // transition.
        TurnManager.Instance.SetFocusPlayer(B);
        Assert.Same(B, Dungeon.Instance.GetActivePlayer());
        Assert.False(A.GetComponent<PlayerHud>().enabled || A.GetComponent<MapUI>().enabled);
        Assert.True(B.GetComponent<MapUI>().enabled);
        Host.Run(10);
        Assert.True(transition.SecondCamera.enabled);
        Assert.InRange(cam.rect.x, 0.1f, 0.9f);
        // Mid-transition, the second camera's viewport sits one screen width to the left of the
        // main one.
        Assert.Equal(cam.rect.x - 1, transition.SecondCamera.rect.x, 3);
        Host.Run(30);
        // Once the transition is done, the main viewport is back at x 0, over B.
        Assert.Equal(0, cam.rect.x);
        Assert.Equal(B.position.x, cam.transform.position.x);
        transition.TransitionSpeed = 0;
        TurnManager.Instance.SetFocusPlayer(A);
        Host.Run(2);
        Assert.Same(A, cam.GetComponent<BlockCameraController>().Player);
    }

    [Fact]
    public void CameraFollowsZoomsForBattleLightsShakesAndBillboardsFaceIt()
    {
        Start(5, 5);
        var cam = Camera.main.transform;
        Act("Turn Right");
        // In adventure mode the camera sits 0.5 from the party, and billboarded monsters face the
        // camera's direction.
        Assert.Equal(0.5f, Vector3.Distance(cam.position, A.position), 3);
        var monster = GameObject.Find("Monsters 1").GetComponent<PartyComponent>().Party.Members[0].Object.transform.GetChild(0);
        Assert.True(Vector3.Distance(cam.forward, monster.forward) < 1e-4f);
        // Battle mode pulls the camera back to between 0.9 and 1.0; after returning to Adventure
        // it settles at 0.5 again.
        TurnManager.Instance.Mode = TurnManager.TurnModes.Battle;
        Host.Run(100);
        Assert.InRange(Vector3.Distance(cam.position, A.position), 0.9f, 1.0f);
        TurnManager.Instance.Mode = TurnManager.TurnModes.Adventure;
        // An ambient light of 2 gives the camera light a range of 3.5.
        Dungeon.Instance.Style.Environment.AmbientLight = 2;
        Host.Run(300);
        Assert.Equal(0.5f, Vector3.Distance(cam.position, A.position), 2);
        Assert.Equal(3.5f, cam.FindChild("Light").light.range);
        // A 0.2 shake moves the camera height within the first ten frames and ends back at 0.
        cam.GetComponent<CameraShake>().ShakeCamera(0.2f);
        var heights = new List<float>();
        for (int i = 0; i < 15; ++i)
        {
            Host.Frame();
            heights.Add(cam.position.y);
        }
        Assert.Contains(heights.Take(10), h => h != 0);
        Assert.Equal(0, heights.Last());
    }

    [Fact]
    public void DialogShowsTitleTextButtonsAndPassesTheChoice()
    {
        Program.BuildDungeon();
        var choices = new List<string>();
        // The choice callback gets the caption of the pressed button. The second dialog replaces
        // the first, and closing it does not leave the turn manager paused.
        TurnManager.Instance.ShowDialogYesNo("Rest?", "Camp here", choices.Add);
        Host.Frame();
        Assert.True(new[] { "Rest?", "Camp here", "[Cancel]", "[Ok]" }.All(Host.Screen.Contains));
        Host.Click("Cancel");
        Host.Frame();
        TurnManager.Instance.ShowDialog("Hi", "There", choices.Add);
        Host.Frame();
        Assert.DoesNotContain("Rest?", Host.Screen);
        Host.Click("Ok");
        Host.Run(2);
        Assert.Equal(new[] { "Cancel", "Ok" }, choices);
        Assert.DoesNotContain("Hi", Host.Screen);
        Assert.False(TurnManager.Instance.Paused);
    }
}
