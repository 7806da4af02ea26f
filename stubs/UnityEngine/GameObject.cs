// Stand-in for the Unity engine: GameObject (components, activation, tags, messages, scene look-ups).
using System;
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>A scene object: a Transform plus a list of components, registered in the scene.</summary>
public sealed class GameObject : Object
{
    internal readonly List<Component> m_components = new List<Component>();
    internal bool m_activeSelf = true;
    private readonly Transform m_transform = new Transform();

    /// <summary>Creates an active object with that name.</summary>
    public GameObject(string name)
    {
        this.name = name;
        Scene.Objects.Add(this);
        Attach(m_transform);
    }

    public Transform transform => m_transform;

    public string tag { get; set; } = "Untagged";

    public int layer { get; set; }

    public bool activeSelf => m_activeSelf;

    /// <summary>True when this object and all its parents are active.</summary>
    public bool activeInHierarchy =>
        m_activeSelf && !m_destroyed && (ReferenceEquals(m_transform.parent, null) || m_transform.parent.gameObject.activeInHierarchy);

    /// <summary>Activates or deactivates the object (Awake/OnEnable or OnDisable run as needed).</summary>
    public void SetActive(bool value)
    {
        if (m_activeSelf == value)
        {
            return;
        }
        bool was = activeInHierarchy;
        m_activeSelf = value;
        if (was != activeInHierarchy)
        {
            HierarchyActiveChanged(!was);
        }
    }

    internal void HierarchyActiveChanged(bool active)
    {
        foreach (Component c in m_components.ToArray())
        {
            if (active != activeInHierarchy)
            {
                return;
            }
            if (IsNull(c))
            {
                continue;
            }
            if (active)
            {
                c.Activate();
            }
            else
            {
                c.Deactivate();
            }
        }
        foreach (Transform child in m_transform.m_children.ToArray())
        {
            if (child.gameObject.m_activeSelf && !IsNull(child))
            {
                child.gameObject.HierarchyActiveChanged(active);
            }
        }
    }

    internal void Attach(Component component)
    {
        component.m_gameObject = this;
        m_components.Add(component);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

    /// <summary>Adds a component of that type, its [RequireComponent] types first; Awake/OnEnable run if the object is active.</summary>
    public Component AddComponent(Type type)
    {
        if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
        {
            throw new ArgumentException("AddComponent: " + type + " is not a concrete Component type.");
        }
        if (type == typeof(Transform))
        {
            return m_transform;
        }
        foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
        {
            if (req.m_Type0 != null && GetComponent(req.m_Type0) == null)
            {
                AddComponent(req.m_Type0);
            }
        }
        Component component = (Component)Activator.CreateInstance(type, true);
        Attach(component);
        if (activeInHierarchy)
        {
            component.Activate();
        }
        return component;
    }

    public T GetComponent<T>() => GetComponent(typeof(T)) is T found ? found : default(T);

    /// <summary>The first component assignable to the type, or null.</summary>
    public Component GetComponent(Type type) => m_components.Find(c => type.IsInstanceOfType(c) && !IsNull(c));

    public T[] GetComponents<T>()
    {
        List<T> found = new List<T>();
        foreach (Component c in m_components)
        {
            if (c is T t && !IsNull(c))
            {
                found.Add(t);
            }
        }
        return found.ToArray();
    }

    public bool CompareTag(string tag) => this.tag == tag;

    /// <summary>Calls the parameterless method of that name on every component, if the object is active.</summary>
    public void SendMessage(string methodName)
    {
        if (activeInHierarchy)
        {
            foreach (Component c in m_components.ToArray())
            {
                if (!IsNull(c))
                {
                    Messages.Invoke(c, methodName);
                }
            }
        }
    }

    /// <summary>SendMessage on this object and all its active descendants.</summary>
    public void BroadcastMessage(string methodName)
    {
        if (activeInHierarchy)
        {
            SendMessage(methodName);
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                if (!IsNull(child))
                {
                    child.gameObject.BroadcastMessage(methodName);
                }
            }
        }
    }

    /// <summary>The first active object with that name, or null.</summary>
    public static GameObject Find(string name) => Scene.Objects.Find(go => !IsNull(go) && go.activeInHierarchy && go.name == name);

    /// <summary>The first active object with that tag, or null.</summary>
    public static GameObject FindGameObjectWithTag(string tag) => Scene.Objects.Find(go => !IsNull(go) && go.activeInHierarchy && go.tag == tag);

    /// <summary>Destroys the children, then the components (OnDisable, OnDestroy), and leaves the scene.</summary>
    internal override void DestroyNow()
    {
        if (m_destroyed)
        {
            return;
        }
        foreach (Transform child in m_transform.m_children.ToArray())
        {
            child.gameObject.DestroyNow();
        }
        foreach (Component c in m_components.ToArray())
        {
            c.RunDestroyCallbacks();
            c.m_destroyed = true;
        }
        m_destroyed = true;
        m_transform.DetachFromParent();
        Scene.Objects.Remove(this);
    }

    /// <summary>Marks the object and its components destroyed with no callbacks (Host.Reset).</summary>
    internal void Forget()
    {
        m_components.ForEach(c => c.m_destroyed = true);
        m_destroyed = true;
    }
}
