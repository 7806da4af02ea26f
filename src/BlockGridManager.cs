/*
 * Tracks registered grid objects, answers which objects sit in a cell or layer, and records the
 * cells a Player-tagged object has stood on. Reset must run first, because it creates the mover
 * list and the visited array that registration, queries and MoveTo all use. MoveTo looks for a
 * blocker in the destination cell. If none is found, it raises OnExit, then OnEnter, updates the
 * position, marks the cell visited and finally raises OnEntered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlockGridManager : MonoBehaviour
{
    public delegate void MovedEvent(GridTransform obj, Point pos);

    public event MovedEvent OnExit;
    public event MovedEvent OnEnter;
    public event MovedEvent OnEntered;

    public bool LoggingEnabled;
    public bool ShowObjects;
    private List<GridTransform> m_movers;
    private int m_width;
    private int m_height;
    /// <summary>
    /// Row-major visited flags at index X + width * Y; e.g. cell (2,3) on a grid of width 10 is
    /// index 32.
    /// </summary>
    private bool[] m_visited;

    public bool[] Visibility
    {
        get { return m_visited; }
        set { m_visited = value; }
    }

    /// <summary>
    /// Expects a point inside the grid: an X past the width lands in the next row, and indexes
    /// outside the array throw.
    /// </summary>
    public bool HasVisited(Point p)
    {
        return m_visited[p.X + m_width * p.Y];
    }

    /// <summary>
    /// Replaces the mover list and visited flags, so objects registered earlier must register
    /// again.
    /// </summary>
    public void Reset(int w, int h)
    {
        m_width = w;
        m_height = h;
        m_movers = new List<GridTransform>();
        m_visited = new bool[m_width * m_height];
    }

    [ContextMenu("Set All Visited")]
    public void AllVisited()
    {
        for (int i = 0; i < m_width * m_height; i++)
        {
            m_visited[i] = true;
        }
    }

    [ContextMenu("Reset All Visited")]
    public void ResetAllVisited()
    {
        for (int i = 0; i < m_width * m_height; i++)
        {
            m_visited[i] = false;
        }
    }

    /// <summary>
    /// A null mover throws. A Player-tagged mover marks its starting cell visited before Validate
    /// checks for overlaps.
    /// </summary>
    public void Register(GridTransform mover)
    {
        if (mover == null)
        {
            throw new System.Exception("Grid transform is null");
        }

        m_movers.Add(mover);

        if (mover.CompareTag("Player"))
        {
            m_visited[mover.Position.X + m_width * mover.Position.Y] = true;
        }

        Validate();
    }
    public void Unregister(GridTransform mover)
    {
        // Removing a mover that is not in the list only logs an error.
        if (!m_movers.Remove(mover))
        {
            Debug.LogError("Error: unregister failed: " + mover);
        }
    }

    void OnDrawGizmos()
    {
        if (ShowObjects && m_movers != null)
        {
            foreach (GridTransform mover in m_movers)
            {
                Gizmos.DrawWireSphere(new Vector3(mover.Position.X, 0, mover.Position.Y), 0.25f);
                Gizmos.DrawWireCube(mover.transform.position, new Vector3(0.5f, 0.5f, 0.5f));
            }
        }
    }

    public IEnumerable<GameObject> AllObjectInLayer(int layerMask)
    {
        foreach (GridTransform obj in m_movers)
        {
            // Turns the layer number into its bit, e.g. layer 8 becomes 256, to test it against
            // the mask.
            int layer = 1 << (obj.gameObject.layer);

            if ((layer & layerMask) != 0)
            {
                yield return obj.gameObject;
            }
        }
    }

    public List<GameObject> FindObjects(Point pos)
    {
        List<GameObject> movers = new List<GameObject>();
        foreach (GridTransform mover in m_movers)
        {
            if (pos == mover.Position)
            {
                movers.Add(mover.gameObject);
            }
        }
        return movers;
    }

    public List<GameObject> FindObjects(Point pos, GameManager.Layers layermask)
    {
        List<GameObject> movers = new List<GameObject>();
        foreach (GridTransform mover in m_movers)
        {
            int layer = 1 << (mover.gameObject.layer);

            // The layer enum value is used directly as a bit mask.
            if ((layer & (int)layermask) != 0)
            {
                if (pos == mover.Position)
                {
                    movers.Add(mover.gameObject);
                }
            }
        }
        return movers;
    }

    // Move an object, potentially handling collisions with other objects.
    public GameObject MoveTo(GridTransform mover, Point fromPos, Point toPos)
    {
        // Returns the first blocker in list order, and null means the move happened. Cells flagged
        // MonsterCannotEnter stop only movers that have MonsterWander. Otherwise, only objects on
        // the mover's own layer or on Impassable block.
        foreach (GridTransform other in m_movers)
        {
            if (other != mover && other.Position == toPos)
            {
                if (other.MonsterCannotEnter && mover.gameObject.GetComponent<MonsterWander>() != null)
                {
                    return other.gameObject;
                }

                // If the monster is the right layer, its a collision
                if (other.gameObject.layer == mover.gameObject.layer || other.gameObject.layer == (int)GameManager.Layers.Impassable)
                {
                    return other.gameObject;
                }
            }
        }

        // Validate runs both before and after the move, so a Player-layer overlap throws in either
        // state.
        Validate();
        if (OnExit != null)
        {
            if(LoggingEnabled)
                Debug.Log(mover + " exited " + fromPos);
            OnExit(mover, fromPos);
        }

        if (OnEnter != null)
        {
            if (LoggingEnabled)
                Debug.Log(mover + " enter " + toPos);
            OnEnter(mover, toPos);
        }

        // The position changes only after OnExit and OnEnter, so their handlers still see the old
        // position.
        mover.Position = toPos;

        if (mover.CompareTag("Player"))
        {
            m_visited[toPos.X + m_width * toPos.Y] = true;
        }

        Validate();

        if (OnEntered != null)
        {
            if (LoggingEnabled)
                Debug.Log(mover + " entered " + toPos);
            OnEntered(mover, toPos);
        }

        return null;
    }

    /// <summary>
    /// Only objects on the Player layer are checked, and two of them sharing a cell throw. The cost
    /// grows with the square of the mover count.
    /// </summary>
    private void Validate()
    {
        for (int i = 0; i < m_movers.Count; i++)
        {
            for (int j = 0; j < m_movers.Count; j++)
            {
                if (i != j)
                {
                    if(m_movers[i].gameObject.layer == (int)GameManager.Layers.Player
                        && m_movers[i].Position == m_movers[j].Position
                        && m_movers[i].gameObject.layer == m_movers[j].gameObject.layer)
                    {
                        throw new System.Exception(
                            string.Format("Error: two objects in one place: {0} & {1} ({2})", 
                                          m_movers[i], m_movers[j], m_movers[i].Position));
                    }
                }
            }
        }
    }
}
