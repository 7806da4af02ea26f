using UnityEngine;

/// <summary>
/// The kind of a monster group.
/// </summary>
public enum MonsterGroupType
{
    Normal,
    Small,
}

/// <summary>
/// Moves a monster group each turn: it faces an adjacent party, or steps at random.
/// </summary>
public class MonsterWander : MonoBehaviour
{
    public MonsterGroupType GroupType;

    void UpdateTurn()
    {
        var mover = GetComponent<BlockMoveController>();
        var grid = Dungeon.Instance.GetComponent<BlockGridManager>();
        for (var dir = GridDirection.North; dir <= GridDirection.West; ++dir)
        {
            Point cell = mover.GridTransform.Position + GridTransform.DirectionToPoint(dir);
            if (grid.FindObjects(cell, GameManager.Layers.CreatureMask).Exists(o => o.CompareTag("Player")))
            {
                mover.TurnTo(dir);
                return;
            }
        }
        mover.MoveTo((GridDirection)MyRandom.Range(0, 4));
    }
}
