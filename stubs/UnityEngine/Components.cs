// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour, ScriptableObject, Transform, the built-in components and attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A part of a GameObject. Its name is its GameObject's name.
    /// </summary>
    public class Component : Object
    {
        internal GameObject m_gameObject;
        internal bool m_awoken;
        internal bool m_started;

        /// <summary>The object this component is attached to.</summary>
        public GameObject gameObject
        {
            get
            {
                return m_gameObject;
            }
        }

        /// <summary>The Transform of the object.</summary>
        public Transform transform
        {
            get
            {
                return m_gameObject == null ? null : m_gameObject.transform;
            }
        }

        /// <summary>The object's tag.</summary>
        public string tag
        {
            get
            {
                return m_gameObject.tag;
            }
            set
            {
                m_gameObject.tag = value;
            }
        }

        /// <summary>Unity 4 shortcut: GetComponent&lt;Light&gt;().</summary>
        public Light light
        {
            get
            {
                return GetComponent<Light>();
            }
        }

        /// <summary>Unity 4 shortcut: GetComponent&lt;Collider&gt;().</summary>
        public Collider collider
        {
            get
            {
                return GetComponent<Collider>();
            }
        }

        /// <summary>Unity 4 shortcut: GetComponent&lt;AudioSource&gt;().</summary>
        public AudioSource audio
        {
            get
            {
                return GetComponent<AudioSource>();
            }
        }

        /// <summary>Unity 4 shortcut: GetComponent&lt;Camera&gt;().</summary>
        public Camera camera
        {
            get
            {
                return GetComponent<Camera>();
            }
        }

        internal override string GetName()
        {
            return m_gameObject == null ? base.GetName() : m_gameObject.name;
        }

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

        /// <summary>The first component on the object assignable to T, or null.</summary>
        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        /// <summary>The first component on the object assignable to the type, or null.</summary>
        public Component GetComponent(Type type)
        {
            return m_gameObject.GetComponent(type);
        }

        /// <summary>Every component on the object assignable to T.</summary>
        public T[] GetComponents<T>()
        {
            return m_gameObject.GetComponents<T>();
        }

        /// <summary>The first component assignable to T on the object or its active descendants.</summary>
        public T GetComponentInChildren<T>()
        {
            return m_gameObject.GetComponentInChildren<T>();
        }

        /// <summary>True when the object's tag is that tag.</summary>
        public bool CompareTag(string tag)
        {
            return m_gameObject.CompareTag(tag);
        }

        /// <summary>GameObject.SendMessage on this component's object.</summary>
        public void SendMessage(string methodName)
        {
            m_gameObject.SendMessage(methodName);
        }

        /// <summary>GameObject.BroadcastMessage on this component's object.</summary>
        public void BroadcastMessage(string methodName)
        {
            m_gameObject.BroadcastMessage(methodName);
        }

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
        internal virtual void RunDestroyCallbacks()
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
            if (m_gameObject != null)
            {
                m_gameObject.m_components.Remove(this);
            }
        }
    }

    /// <summary>
    /// A component that can be enabled or disabled (OnEnable/OnDisable run as that changes).
    /// </summary>
    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        internal bool m_live;

        /// <summary>Enabled behaviours get Update/OnGUI; changing it runs OnEnable or OnDisable.</summary>
        public bool enabled
        {
            get
            {
                return m_enabled;
            }
            set
            {
                if (m_enabled == value)
                {
                    return;
                }
                m_enabled = value;
                if (m_destroyed || !m_awoken || m_gameObject == null || !m_gameObject.activeInHierarchy)
                {
                    return;
                }
                if (value && !m_live)
                {
                    m_live = true;
                    Messages.Invoke(this, "OnEnable");
                }
                else if (!value && m_live)
                {
                    m_live = false;
                    Messages.Invoke(this, "OnDisable");
                }
            }
        }

        internal override void Activate()
        {
            base.Activate();
            if (m_enabled && !m_live && !m_destroyed && m_gameObject.activeInHierarchy)
            {
                m_live = true;
                Messages.Invoke(this, "OnEnable");
            }
        }

        internal override void Deactivate()
        {
            if (m_live)
            {
                m_live = false;
                Messages.Invoke(this, "OnDisable");
            }
        }
    }

    /// <summary>
    /// Base of game scripts: gets Awake, OnEnable, Start, Update, OnGUI, OnDisable and OnDestroy.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
    }

    /// <summary>
    /// A data asset that lives outside the scene.
    /// </summary>
    public class ScriptableObject : Object
    {
        /// <summary>Creates an instance of T (Awake and OnEnable run).</summary>
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        /// <summary>Creates an instance of the type (Awake and OnEnable run).</summary>
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject obj = (ScriptableObject)Activator.CreateInstance(type, true);
            Messages.Invoke(obj, "Awake");
            Messages.Invoke(obj, "OnEnable");
            return obj;
        }
    }

    /// <summary>
    /// Position, rotation and scale of an object, and its place in the hierarchy. World values
    /// are the parent's rotation and position applied to the local values (scale is not applied).
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> m_children = new List<Transform>();
        private Transform m_parent;
        private Vector3 m_localPosition = Vector3.zero;
        private Quaternion m_localRotation = Quaternion.identity;
        private Vector3 m_localScale = Vector3.one;

        /// <summary>The parent (null for a root); setting it reparents and keeps the local values.</summary>
        public Transform parent
        {
            get
            {
                return m_parent;
            }
            set
            {
                SetParent(value);
            }
        }

        /// <summary>Reparents, keeping the local values; activation follows the new parent.</summary>
        public void SetParent(Transform newParent)
        {
            bool was = gameObject.activeInHierarchy;
            SetParentInternal(newParent);
            bool now = gameObject.activeInHierarchy;
            if (was != now)
            {
                gameObject.HierarchyActiveChanged(now);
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
            if (!ReferenceEquals(newParent, null))
            {
                newParent.m_children.Add(this);
            }
        }

        internal void DetachFromParent()
        {
            if (!ReferenceEquals(m_parent, null))
            {
                m_parent.m_children.Remove(this);
                m_parent = null;
            }
        }

        /// <summary>The number of children.</summary>
        public int childCount
        {
            get
            {
                return m_children.Count;
            }
        }

        /// <summary>The child at that index (in the order they were added).</summary>
        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        /// <summary>Unity 4: the direct child with that name, or null.</summary>
        public Transform FindChild(string name)
        {
            foreach (Transform child in m_children)
            {
                if (child.name == name)
                {
                    return child;
                }
            }
            return null;
        }

        /// <summary>The direct child with that name, or null.</summary>
        public Transform Find(string name)
        {
            return FindChild(name);
        }

        /// <summary>Position relative to the parent.</summary>
        public Vector3 localPosition
        {
            get
            {
                return m_localPosition;
            }
            set
            {
                m_localPosition = value;
            }
        }

        /// <summary>Rotation relative to the parent.</summary>
        public Quaternion localRotation
        {
            get
            {
                return m_localRotation;
            }
            set
            {
                m_localRotation = value;
            }
        }

        /// <summary>Scale relative to the parent (stored only).</summary>
        public Vector3 localScale
        {
            get
            {
                return m_localScale;
            }
            set
            {
                m_localScale = value;
            }
        }

        /// <summary>World position.</summary>
        public Vector3 position
        {
            get
            {
                if (ReferenceEquals(m_parent, null))
                {
                    return m_localPosition;
                }
                return m_parent.rotation * m_localPosition + m_parent.position;
            }
            set
            {
                if (ReferenceEquals(m_parent, null))
                {
                    m_localPosition = value;
                }
                else
                {
                    m_localPosition = Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position);
                }
            }
        }

        /// <summary>World rotation.</summary>
        public Quaternion rotation
        {
            get
            {
                if (ReferenceEquals(m_parent, null))
                {
                    return m_localRotation;
                }
                return m_parent.rotation * m_localRotation;
            }
            set
            {
                if (ReferenceEquals(m_parent, null))
                {
                    m_localRotation = value;
                }
                else
                {
                    m_localRotation = Quaternion.Inverse(m_parent.rotation) * value;
                }
            }
        }

        /// <summary>World +z axis of the object.</summary>
        public Vector3 forward
        {
            get
            {
                return rotation * Vector3.forward;
            }
        }

        /// <summary>World +x axis of the object.</summary>
        public Vector3 right
        {
            get
            {
                return rotation * Vector3.right;
            }
        }

        /// <summary>World +y axis of the object.</summary>
        public Vector3 up
        {
            get
            {
                return rotation * Vector3.up;
            }
        }

        /// <summary>Moves by the translation in the object's own axes (Unity's Space.Self).</summary>
        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }
    }

    /// <summary>
    /// A camera: the host renders each enabled one (OnPreRender, OnWillRenderObject, OnPostRender).
    /// </summary>
    public sealed class Camera : Behaviour
    {
        private Rect m_rect = new Rect(0, 0, 1, 1);
        private float m_fieldOfView = 60f;

        /// <summary>The first enabled camera on an active object tagged "MainCamera", or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Scene.Objects)
                {
                    if (IsNull(go) || !go.activeInHierarchy || !go.CompareTag("MainCamera"))
                    {
                        continue;
                    }
                    foreach (Camera cam in go.GetComponents<Camera>())
                    {
                        if (cam.enabled)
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
        public Rect rect
        {
            get
            {
                return m_rect;
            }
            set
            {
                m_rect = value;
            }
        }

        /// <summary>Vertical field of view in degrees (stored only).</summary>
        public float fieldOfView
        {
            get
            {
                return m_fieldOfView;
            }
            set
            {
                m_fieldOfView = value;
            }
        }
    }

    /// <summary>
    /// A light (values are stored only).
    /// </summary>
    public sealed class Light : Behaviour
    {
        /// <summary>Brightness.</summary>
        public float intensity { get; set; } = 1f;

        /// <summary>Reach of a point light.</summary>
        public float range { get; set; } = 10f;

        /// <summary>Colour of the light.</summary>
        public Color color { get; set; } = Color.white;
    }

    /// <summary>
    /// A sound source: records the clips it was asked to play.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        private readonly List<AudioClip> m_played = new List<AudioClip>();

        /// <summary>The last clip played, or null.</summary>
        public AudioClip LastPlayed { get; private set; }

        /// <summary>Every clip played, in order.</summary>
        public List<AudioClip> Played
        {
            get
            {
                return m_played;
            }
        }

        /// <summary>Plays the clip once (recorded).</summary>
        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        /// <summary>Plays the clip once at that volume (recorded).</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            LastPlayed = clip;
            m_played.Add(clip);
        }
    }

    /// <summary>
    /// A sound asset (no data).
    /// </summary>
    public sealed class AudioClip : Object
    {
    }

    /// <summary>
    /// A shader asset (no data).
    /// </summary>
    public sealed class Shader : Object
    {
        /// <summary>A shader with that name.</summary>
        public static Shader Find(string name)
        {
            Shader shader = new Shader();
            shader.name = name;
            return shader;
        }
    }

    /// <summary>
    /// A collision shape; only enabled BoxColliders are hit by Physics.Raycast.
    /// </summary>
    public class Collider : Component
    {
        private bool m_enabled = true;

        /// <summary>Disabled colliders are not hit and do not receive touches.</summary>
        public bool enabled
        {
            get
            {
                return m_enabled;
            }
            set
            {
                m_enabled = value;
            }
        }
    }

    /// <summary>
    /// An axis-aligned box: world centre = transform.position + center; rotation and scale are ignored.
    /// </summary>
    public class BoxCollider : Collider
    {
        /// <summary>Centre offset from the object's position.</summary>
        public Vector3 center = Vector3.zero;

        /// <summary>Full size of the box.</summary>
        public Vector3 size = Vector3.one;
    }

    /// <summary>
    /// Adding a component with this attribute first adds the required component if it is missing.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>The required component type.</summary>
        public Type m_Type0;

        /// <summary>Requires a component of that type.</summary>
        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    /// <summary>
    /// Editor context-menu entry (no behaviour here).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public sealed class ContextMenu : Attribute
    {
        /// <summary>The menu label.</summary>
        public readonly string menuItem;

        /// <summary>Names the menu item.</summary>
        public ContextMenu(string itemName)
        {
            menuItem = itemName;
        }
    }

    /// <summary>
    /// Marks a private field as serialized (no behaviour here).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>
    /// Hides a field from the inspector (no behaviour here).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
