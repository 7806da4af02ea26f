/*
 * Exercises BlockGridManager on a 5 by 5 grid built in the constructor. Every exit, enter and
 * entered event is logged as text, so the tests can check that none fired. Place sets the new
 * object's layer before registering it, so registration sees the intended layer.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BlockGridManagerTests : TestScene
{
    private BlockGridManager m_grid;
    private List<string> m_events = new List<string>();

    public BlockGridManagerTests()
    {
        m_grid = new GameObject("Dungeon").AddComponent<BlockGridManager>();
        m_grid.Reset(5, 5);
        m_grid.OnExit += (o, p) => m_events.Add("exit " + p + " at " + o.Position);
        m_grid.OnEnter += (o, p) => m_events.Add("enter " + p + " at " + o.Position);
        m_grid.OnEntered += (o, p) => m_events.Add("entered " + p + " at " + o.Position);
    }

    private GridTransform Place(int x, int y, GameManager.Layers layer)
    {
        var obj = new GameObject("obj" + x + y);
        obj.layer = (int)layer;
        var gt = obj.AddComponent<GridTransform>();
        gt.Position = new Point(x, y);
        m_grid.Register(gt);
        return gt;
    }

    [Fact]
    public void MoveToIsBlockedBySameLayerImpassableAndMonsterCannotEnter()
    {
        // MoveTo returns the object blocking the target cell and leaves the mover where it is.
        // Here that is another Player-layer object, an Impassable wall, or, once the mover has
        // MonsterWander, a MonsterCannotEnter cell.
        var mover = Place(1, 1, GameManager.Layers.Player);
        var other = Place(2, 1, GameManager.Layers.Player);
        var wall = Place(1, 2, GameManager.Layers.Impassable);
        var door = Place(0, 1, GameManager.Layers.Item);
        door.MonsterCannotEnter = true;

        Assert.Same(other.gameObject, m_grid.MoveTo(mover, mover.Position, other.Position));
        Assert.Same(wall.gameObject, m_grid.MoveTo(mover, mover.Position, wall.Position));
        mover.gameObject.AddComponent<MonsterWander>();
        Assert.Same(door.gameObject, m_grid.MoveTo(mover, mover.Position, door.Position));
        Assert.Equal(new Point(1, 1), mover.Position);
        Assert.Empty(m_events);
    }

    [Fact]
    public void MoverNotTaggedPlayerMarksNoVisitedCells()
    {
        // A new GameObject keeps the default tag, so this Player-layer mover is not tagged Player
        // and neither cell is marked visited.
        var monster = Place(3, 3, GameManager.Layers.Player);

        m_grid.MoveTo(monster, monster.Position, new Point(3, 4));

        Assert.False(m_grid.HasVisited(new Point(3, 3)));
        Assert.False(m_grid.HasVisited(new Point(3, 4)));
    }

    [Fact]
    public void TwoPlayerLayerObjectsInOneCellMakeRegisterThrow()
    {
        // An Item and a Player can share a cell, but a second Player-layer object there makes
        // Register throw.
        Place(1, 1, GameManager.Layers.Item);
        Place(1, 1, GameManager.Layers.Player);

        Assert.Throws<System.Exception>(() => Place(1, 1, GameManager.Layers.Player));
    }
}
