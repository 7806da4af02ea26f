using System;
using System.Xml;
using UnityEngine;

/// <summary>
/// An object on a dungeon cell that parties can interact with.
/// </summary>
public class InteractiveObject : MonoBehaviour
{
    protected BlockGridManager m_grid;

    protected void Start()
    {
        throw new NotImplementedException();
    }

    void OnDestroy()
    {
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
