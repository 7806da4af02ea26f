using System;
using System.Xml;
using UnityEngine;

/// <summary>
/// An object on a dungeon cell that parties can interact with.
/// </summary>
public class InteractiveObject : MonoBehaviour
{
    protected BlockGridManager m_grid;
    private GridTransform m_gridTransform;

    protected void Start()
    {
        m_gridTransform = GetComponent<GridTransform>();
        m_grid = Dungeon.Instance.GetComponent<BlockGridManager>();
        m_grid.Register(m_gridTransform);
    }

    void OnDestroy()
    {
        // The GridTransform may be destroyed first, so the one registered is kept.
        if (null != m_grid)
        {
            m_grid.Unregister(m_gridTransform);
        }
    }

    /// <summary>
    /// Runs the interaction; true while it goes on.
    /// </summary>
    public virtual bool Interact(GameObject player)
    {
        return false;
    }

    public virtual void OnPlayerEnter(GameObject obj)
    {
    }

    public virtual void OnPlayerEntered(GameObject obj)
    {
    }

    public virtual void OnPlayerExited(GameObject obj)
    {
    }

    public virtual void OnObjectEnter(GameObject obj)
    {
    }

    public virtual void OnObjectEntered(GameObject obj)
    {
    }

    public virtual void OnObjectExited(GameObject obj)
    {
    }

    /// <summary>
    /// A click on the object asks for its interaction.
    /// </summary>
    public virtual void OnMouseUpAsButton()
    {
        TurnManager.Instance.ForceInteraction(this);
    }

    /// <summary>
    /// Reads the cell and facing written by WriteXml.
    /// </summary>
    public virtual void ReadXml(XmlReader reader)
    {
        var grid = GetComponent<GridTransform>();
        grid.Position = new Point(reader.Read<int>(), reader.Read<int>());
        grid.Direction = (GridDirection)reader.Read<int>();
    }

    /// <summary>
    /// Writes the cell and facing.
    /// </summary>
    public virtual void WriteXml(XmlWriter writer)
    {
        var grid = GetComponent<GridTransform>();
        writer.Write(grid.Position.X);
        writer.Write(grid.Position.Y);
        writer.Write((int)grid.Direction);
    }
}
