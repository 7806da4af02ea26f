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

    public virtual void OnMouseUpAsButton()
    {
    }

    public virtual void ReadXml(XmlReader reader)
    {
        throw new NotImplementedException();
    }

    public virtual void WriteXml(XmlWriter writer)
    {
        throw new NotImplementedException();
    }
}
