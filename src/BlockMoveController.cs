/*
 * Animates one grid object one cell or one facing change at a time. MoveTo and TurnTo build a
 * fresh MotionState from the GridTransform and mark a target. For steps, a short raycast and then
 * the grid manager's MoveTo can cancel the move, and that grid call already updates the logical
 * position. Update then interpolates the transform toward the target, and once progress reaches 1
 * it snaps to the target and clears isMoving. Start must run first, because it registers with the
 * grid manager found on Dungeon.Instance.
 */
using System;
using UnityEngine;

/// <summary>
/// One step's start and target cell and facing, plus its progress from 0 to 1.
/// </summary>
internal class MotionState
{
    public bool isMoving;
    public float lerp;
    public Point nextGridPosition;
    public Point currentGridPosition;

    public GridDirection nextGridDirection;
    public GridDirection currentGridDirection;

    public MotionState(GridTransform grid)
    {
        isMoving = false;
        lerp = 0.0f;

        nextGridPosition = currentGridPosition = grid.Position;
        nextGridDirection = currentGridDirection = grid.Direction;
    }

    public Vector3 nextPosition
    {
        get
        {
            // Grid Y maps to world Z at height 0; e.g. cell (2,5) becomes (2,0,5).
            return new Vector3(nextGridPosition.X, 0, nextGridPosition.Y);
        }
    }

    public Vector3 currentPosition
    {
        get
        {
            return new Vector3(currentGridPosition.X, 0, currentGridPosition.Y);
        }
    }

    public Quaternion nextDirection
    {
        get
        {
            return GridTransform.DirectionToQuaternion(nextGridDirection);
        }
    }

    public Quaternion currentDirection
    {
        get
        {
            return GridTransform.DirectionToQuaternion(currentGridDirection);
        }
    }
}

[RequireComponent(typeof(GridTransform))]
public class BlockMoveController : MonoBehaviour
{
    private const float WorldScale = 1.0f;

    private BlockGridManager m_grid;
    private GridTransform m_gridTransform;
    private MotionState m_state;

    public float WorldSpeed
    {
        // Progress per second, as a fraction of a step, scaled from the shared
        // FlowController.MovementSpeed.
        get { return 4.0f * FlowController.MovementSpeed; }
    }

    public GridTransform GridTransform
    {
        get { return m_gridTransform; }
    }

    void Start ()
    {
        m_gridTransform = GetComponent<GridTransform>();
        m_state = new MotionState(m_gridTransform);
        m_grid = Dungeon.Instance.GetComponent<BlockGridManager>();
        if (null == m_grid)
        {
            Debug.LogError("No grid manager found");
        }
        m_grid.Register(m_gridTransform);
    }

    void OnDestroy()
    {
        if (null != m_grid)
        {
            m_grid.Unregister(m_gridTransform);
        }
    }

    void Update()
    {
        if (m_state.isMoving)
        {
            // This advances by the frame's time, so a step lasts the same seconds at any frame
            // rate. With 0.02 s frames and WorldSpeed 4, lerp grows 0.08 per frame and a step
            // takes 13 frames.
            m_state.lerp = Mathf.Clamp01(m_state.lerp + Time.deltaTime * WorldSpeed);
            Vector3 position = Vector3.Lerp(m_state.currentPosition, m_state.nextPosition, m_state.lerp);
            transform.localPosition = position;
            transform.localRotation = Quaternion.Slerp(m_state.currentDirection, m_state.nextDirection, m_state.lerp);

            // Stop moving.
            if (m_state.lerp >= 1.0f)
            {
                // The grid manager already set the target cell when the move began, and for turns
                // the target equals the start cell, so a mismatch throws.
                if (m_gridTransform.Position != m_state.nextGridPosition)
                {
                    throw new Exception("Position not equal to next: " + m_gridTransform.Position + " vs. " + m_state.nextGridPosition );
                }

                m_gridTransform.Position = m_state.nextGridPosition;
                m_gridTransform.Direction = m_state.nextGridDirection;
                // Sets world rotation and position exactly to the target, removing any leftover
                // from interpolation.
                transform.rotation = m_state.nextDirection;
                transform.position = m_state.nextPosition;
                m_state.isMoving = false;
            }
        }
    }

    private Vector3 RoundToInt(Vector3 v)
    {
        Vector3 scale = new Vector3(1.0f, 1.0f, 1.0f);
        v += new Vector3(0.5f * scale.x, 0.5f * scale.y, 0.5f * scale.z);
        v.x = Mathf.Floor(v.x);
        v.y = Mathf.Floor(v.y);
        v.z = Mathf.Floor(v.z);
        return v;
    }

    public bool MoveTo(GridDirection relativeDirection)
    {
        // Adds the relative turn to the current facing modulo 4; e.g. facing 3 with relative 1
        // gives (3 + 1 + 4) % 4 = 0.
        var absDirection = (GridDirection)(((int)m_gridTransform.Direction + (int)relativeDirection + 4) % 4);
        return MoveTo(GridTransform.DirectionToPoint(absDirection));
    }

    /// <summary>
    /// Returns true when a step starts. If a step is already running, nothing changes and it
    /// returns true for that step.
    /// </summary>
    public bool MoveTo(Point direction)
    {
        if (!m_state.isMoving)
        {
            Point nextPos = m_gridTransform.Position + direction;
            m_state = new MotionState(m_gridTransform);
            m_state.isMoving = true;
            m_state.nextGridPosition = nextPos;

            // Ensure not blocked by a wall.
            if (m_state.isMoving)
            {                
                float seekForMoveTo = 1.0f;
                // Check if walking into a wall.
                var ray = new Ray(transform.position + new Vector3(0, 0.5f, 0), m_state.nextPosition - m_state.currentPosition);

                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, seekForMoveTo))
                {
                    // We hit something (apart from ourself)
                    m_state.isMoving = false;
                    var other = hit.collider.GetComponent<GridTransform>();
                    // A hit cancels the step unless the collider's GridTransform is marked
                    // InteractiveOnlyCollision, which leaves the decision to the grid manager.
                    if (null != other && other.InteractiveOnlyCollision)
                    {
                        m_state.isMoving = true;
                    }
                }
            }

            // Ensure not blocked by an object like another monster,
            // such as one has moved into our spot already.
            if (m_state.isMoving)
            {
                // On success this call also updates the GridTransform position and fires the grid
                // events, before any animation plays.
                var collision = m_grid.MoveTo(m_gridTransform, m_state.currentGridPosition, m_state.nextGridPosition);
                if (null != collision)
                {
                    // Walking into an object. Abort movement.
                    m_state.isMoving = false;
                }
            }            
        }
        return m_state.isMoving;
    }

    public void ForceDirection(GridDirection newRotation)
    {
        // Overrides any step in progress. Because the target cell equals the current cell, the
        // object only turns in place.
        m_state = new MotionState(m_gridTransform);
        m_state.isMoving = true;
        m_state.nextGridDirection = newRotation;
    }

    public void ForceDirectionImmediate(GridDirection newRotation)
    {
        // Sets the facing with no animation and leaves the current MotionState as it is.
        m_gridTransform.Direction = newRotation;
        transform.rotation = GridTransform.DirectionToQuaternion(newRotation);
    }

    public bool TurnTo(GridDirection newRotation)
    {
        if (!m_state.isMoving)
        {
            ForceDirection(newRotation);
        }

        return m_state.isMoving;
    }
    
    public bool Turn(int direction)
    {
        // E.g. a direction of -1 from facing 0 gives (0 - 1 + 4) % 4 = 3.
        var newRotation = (GridDirection)(((int)m_gridTransform.Direction + direction + 4) % 4);
        return TurnTo(newRotation);
    }

    public void StopMoving()
    {
        // Stops the animation where it is; the transform may stay mid-step while the GridTransform
        // already holds the destination.
        m_state = new MotionState(m_gridTransform);
    }

    public bool IsMoving()
    {
        return m_state != null && m_state.isMoving;
    }
}
