// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour, ScriptableObject, Transform, the built-in components and attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>A part of a GameObject; its name is its GameObject's name.</summary>
public class Component : Object
{
    internal GameObject m_gameObject;
    internal bool m_awoken;
    internal bool m_started;

    public GameObject gameObject => m_gameObject;

    public Transform transform => m_gameObject == null ? null : m_gameObject.transform;

    /// <summary>Unity 4 shortcut: GetComponent&lt;Light&gt;().</summary>
    public Light light => GetComponent<Light>();

    /// <summary>Unity 4 shortcut: GetComponent&lt;Collider&gt;().</summary>
    public Collider collider => GetComponent<Collider>();

    /// <summary>Unity 4 shortcut: GetComponent&lt;AudioSource&gt;().</summary>
    public AudioSource audio => GetComponent<AudioSource>();

    internal override string GetName() => m_gameObject == null ? base.GetName() : m_gameObject.name;

    internal override void SetName(string value)
    {
        if (m_gameObject == null)
        {
            base.SetName(value);
        }
        else
        {
            m_gameObject.name = value;
        }
    }

    public T GetComponent<T>() => m_gameObject.GetComponent<T>();

    public bool CompareTag(string tag) => m_gameObject.CompareTag(tag);

    public void BroadcastMessage(string methodName) => m_gameObject.BroadcastMessage(methodName);

    /// <summary>The object became active in the hierarchy (or the component was added to an active one).</summary>
    internal virtual void Activate()
    {
        if (!m_awoken)
        {
            m_awoken = true;
            Messages.Invoke(this, "Awake");
        }
    }

    /// <summary>The object became inactive in the hierarchy.</summary>
    internal virtual void Deactivate()
    {
    }

    /// <summary>OnDisable (if live) and OnDestroy (if awoken).</summary>
    internal void RunDestroyCallbacks()
    {
        Deactivate();
        if (m_awoken)
        {
            Messages.Invoke(this, "OnDestroy");
        }
    }

    /// <summary>Destroys just this component.</summary>
    internal override void DestroyNow()
    {
        if (m_destroyed)
        {
            return;
        }
        if (this is Transform)
        {
            Debug.LogError("Destroying a Transform is not allowed; destroy its GameObject.");
            return;
        }
        RunDestroyCallbacks();
        m_destroyed = true;
        m_gameObject?.m_components.Remove(this);
    }
}

/// <summary>A component that can be enabled or disabled (OnEnable/OnDisable run as that changes).</summary>
public class Behaviour : Component
{
    internal bool m_enabled = true;
    internal bool m_live;

    /// <summary>Enabled behaviours get Update/OnGUI; changing it runs OnEnable or OnDisable.</summary>
    public bool enabled
    {
        get => m_enabled;
        set
        {
            if (m_enabled == value)
            {
                return;
            }
            m_enabled = value;
            if (!m_destroyed && m_awoken && m_gameObject != null && m_gameObject.activeInHierarchy)
            {
                SetLive(value);
            }
        }
    }

    private void SetLive(bool live)
    {
        if (m_live != live)
        {
            m_live = live;
            Messages.Invoke(this, live ? "OnEnable" : "OnDisable");
        }
    }

    internal override void Activate()
    {
        base.Activate();
        if (m_enabled && !m_destroyed && m_gameObject.activeInHierarchy)
        {
            SetLive(true);
        }
    }

    internal override void Deactivate() => SetLive(false);
}

/// <summary>Base of game scripts: gets Awake, OnEnable, Start, Update, OnGUI, OnDisable and OnDestroy.</summary>
public class MonoBehaviour : Behaviour
{
}

/// <summary>A data asset that lives outside the scene.</summary>
public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

    /// <summary>Creates an instance of the type (Awake and OnEnable run).</summary>
    public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Init((Object)Activator.CreateInstance(type, true));

    internal static Object Init(Object obj)
    {
        Messages.Invoke(obj, "Awake");
        Messages.Invoke(obj, "OnEnable");
        return obj;
    }
}

/// <summary>Position and rotation of an object, and its place in the hierarchy; world values are the parent's applied to the local ones.</summary>
public class Transform : Component
{
    internal readonly List<Transform> m_children = new List<Transform>();
    private Transform m_parent;

    /// <summary>The parent (null for a root); setting it reparents and keeps the local values; activation follows the new parent.</summary>
    public Transform parent
    {
        get => m_parent;
        set
        {
            bool was = gameObject.activeInHierarchy;
            SetParentInternal(value);
            if (was != gameObject.activeInHierarchy)
            {
                gameObject.HierarchyActiveChanged(!was);
            }
        }
    }

    internal void SetParentInternal(Transform newParent)
    {
        if (ReferenceEquals(m_parent, newParent))
        {
            return;
        }
        for (Transform t = newParent; !ReferenceEquals(t, null); t = t.m_parent)
        {
            if (ReferenceEquals(t, this))
            {
                throw new InvalidOperationException("SetParent: " + name + " cannot be its own ancestor.");
            }
        }
        DetachFromParent();
        m_parent = newParent;
        newParent?.m_children.Add(this);
    }

    internal void DetachFromParent()
    {
        m_parent?.m_children.Remove(this);
        m_parent = null;
    }

    /// <summary>The child at that index (in the order they were added).</summary>
    public Transform GetChild(int index) => m_children[index];

    /// <summary>Unity 4: the direct child with that name, or null.</summary>
    public Transform FindChild(string name) => m_children.Find(child => child.name == name);

    public Vector3 localPosition { get; set; } = Vector3.zero;

    public Quaternion localRotation { get; set; } = Quaternion.identity;

    public Vector3 position
    {
        get => m_parent is null ? localPosition : m_parent.rotation * localPosition + m_parent.position;
        set => localPosition = m_parent is null ? value : Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position);
    }

    public Quaternion rotation
    {
        get => m_parent is null ? localRotation : m_parent.rotation * localRotation;
        set => localRotation = m_parent is null ? value : Quaternion.Inverse(m_parent.rotation) * value;
    }

    /// <summary>World +z axis of the object.</summary>
    public Vector3 forward => rotation * Vector3.forward;

    /// <summary>Moves by the translation in the object's own axes (Unity's Space.Self).</summary>
    public void Translate(Vector3 translation) => position = position + rotation * translation;
}

/// <summary>A camera: the host renders each enabled one (OnPreRender, OnWillRenderObject, OnPostRender).</summary>
public sealed class Camera : Behaviour
{
    /// <summary>The first enabled camera on an active object tagged "MainCamera", or null.</summary>
    public static Camera main
    {
        get
        {
            foreach (GameObject go in Scene.Objects)
            {
                if (!IsNull(go) && go.activeInHierarchy && go.CompareTag("MainCamera"))
                {
                    Camera cam = Array.Find(go.GetComponents<Camera>(), c => c.enabled);
                    if (cam != null)
                    {
                        return cam;
                    }
                }
            }
            return null;
        }
    }

    /// <summary>The camera being rendered, during render callbacks; null otherwise.</summary>
    public static Camera current { get; internal set; }

    /// <summary>Viewport rectangle (0..1).</summary>
    public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
}

/// <summary>A light (values are stored only).</summary>
public sealed class Light : Behaviour
{
    public float intensity { get; set; } = 1f;

    public float range { get; set; } = 10f;
}

/// <summary>A sound source: records the last clip it was asked to play.</summary>
public sealed class AudioSource : Behaviour
{
    public AudioClip LastPlayed { get; private set; }

    public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => LastPlayed = clip;

    /// <summary>Plays the clip from a new "One shot audio" object at the point; the stand-in keeps that object.</summary>
    public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
    {
        var go = new GameObject("One shot audio");
        go.transform.position = position;
        go.AddComponent<AudioSource>().PlayOneShot(clip, volume);
    }
}

/// <summary>A sound asset (no data).</summary>
public sealed class AudioClip : Object
{
}

/// <summary>A shader asset (no data).</summary>
public sealed class Shader : Object
{
}

/// <summary>A collision shape; only enabled BoxColliders are hit by Physics.Raycast.</summary>
public class Collider : Component
{
    /// <summary>Disabled colliders are not hit and do not receive touches.</summary>
    public bool enabled { get; set; } = true;
}

/// <summary>An axis-aligned box: world centre = transform.position + center; rotation and scale are ignored.</summary>
public class BoxCollider : Collider
{
    public Vector3 center = Vector3.zero;

    /// <summary>Full size of the box.</summary>
    public Vector3 size = Vector3.one;
}

/// <summary>Adding a component with this attribute first adds the required component if it is missing.</summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public sealed class RequireComponent : Attribute
{
    public Type m_Type0;

    public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;
}

/// <summary>Editor context-menu entry (no behaviour here).</summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
public sealed class ContextMenu : Attribute
{
    public readonly string menuItem;

    public ContextMenu(string itemName) => menuItem = itemName;
}
