using UnityEngine;

/// <summary>
/// Facing on the grid, clockwise from North (+Y, world +z).
/// </summary>
public enum GridDirection
{
    North,
    East,
    South,
    West,
}

/// <summary>
/// Places an object on a cell of the dungeon grid with a facing.
/// </summary>
public class GridTransform : MonoBehaviour
{
    /// <summary>
    /// The cell the object stands on.
    /// </summary>
    public Point Position;

    /// <summary>
    /// The way the object faces.
    /// </summary>
    public GridDirection Direction;

    /// <summary>
    /// Blocks movers that have a MonsterWander.
    /// </summary>
    public bool MonsterCannotEnter;

    /// <summary>
    /// Stops interactions on the cell but not a party's step into it.
    /// </summary>
    public bool InteractiveOnlyCollision;

    void Awake()
    {
        transform.position = new Vector3(Position.X, 0, Position.Y);
        transform.rotation = DirectionToQuaternion(Direction);
    }

    /// <summary>
    /// The rotation that faces the direction.
    /// </summary>
    public static Quaternion DirectionToQuaternion(GridDirection dir)
    {
        return Quaternion.Euler(0, 90 * (int)dir, 0);
    }

    /// <summary>
    /// The one-cell step in the direction.
    /// </summary>
    public static Point DirectionToPoint(GridDirection dir)
    {
        switch (dir)
        {
            case GridDirection.North:
                return new Point(0, 1);
            case GridDirection.East:
                return new Point(1, 0);
            case GridDirection.South:
                return new Point(0, -1);
            default:
                return new Point(-1, 0);
        }
    }
}
