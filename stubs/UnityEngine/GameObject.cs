// Stand-in for the Unity engine: GameObject (components, activation, tags, messages, scene look-ups).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A scene object: a Transform plus a list of components. Every GameObject is registered in the scene.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        private readonly Transform m_transform;
        private string m_tag = "Untagged";
        private int m_layer;

        /// <summary>Creates an active object named "New Game Object".</summary>
        public GameObject()
            : this("New Game Object")
        {
        }

        /// <summary>Creates an active object with that name.</summary>
        public GameObject(string name)
        {
            this.name = name;
            Scene.Objects.Add(this);
            m_transform = new Transform();
            Attach(m_transform);
        }

        /// <summary>The object's Transform.</summary>
        public Transform transform
        {
            get
            {
                return m_transform;
            }
        }

        /// <summary>The object's tag ("Untagged" by default).</summary>
        public string tag
        {
            get
            {
                return m_tag;
            }
            set
            {
                m_tag = value;
            }
        }

        /// <summary>The object's layer (0..31).</summary>
        public int layer
        {
            get
            {
                return m_layer;
            }
            set
            {
                m_layer = value;
            }
        }

        /// <summary>The object's own active flag.</summary>
        public bool activeSelf
        {
            get
            {
                return m_activeSelf;
            }
        }

        /// <summary>True when this object and all its parents are active.</summary>
        public bool activeInHierarchy
        {
            get
            {
                if (!m_activeSelf || m_destroyed)
                {
                    return false;
                }
                Transform parent = m_transform.parent;
                return ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy;
            }
        }

        /// <summary>Activates or deactivates the object (Awake/OnEnable or OnDisable run as needed).</summary>
        public void SetActive(bool value)
        {
            if (m_activeSelf == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_activeSelf = value;
            bool now = activeInHierarchy;
            if (was != now)
            {
                HierarchyActiveChanged(now);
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

        /// <summary>Adds a component of type T (and its [RequireComponent] types first).</summary>
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>Adds a component of that type (and its [RequireComponent] types first).</summary>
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

        /// <summary>The first component assignable to T, or null.</summary>
        public T GetComponent<T>()
        {
            return GetComponent(typeof(T)) is T found ? found : default(T);
        }

        /// <summary>The first component assignable to the type, or null.</summary>
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c) && !IsNull(c))
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>Every component assignable to T, in order.</summary>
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

        /// <summary>The first component assignable to T on this object or its active descendants (depth first).</summary>
        public T GetComponentInChildren<T>()
        {
            T own = GetComponent<T>();
            if (own != null)
            {
                return own;
            }
            foreach (Transform child in m_transform.m_children)
            {
                if (child.gameObject.activeInHierarchy)
                {
                    T found = child.gameObject.GetComponentInChildren<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        /// <summary>True when the object's tag is that tag.</summary>
        public bool CompareTag(string tag)
        {
            return m_tag == tag;
        }

        /// <summary>Calls the parameterless method of that name on every component, if the object is active.</summary>
        public void SendMessage(string methodName)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component c in m_components.ToArray())
            {
                if (!IsNull(c))
                {
                    Messages.Invoke(c, methodName);
                }
            }
        }

        /// <summary>SendMessage on this object and all its active descendants.</summary>
        public void BroadcastMessage(string methodName)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            SendMessage(methodName);
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                if (!IsNull(child))
                {
                    child.gameObject.BroadcastMessage(methodName);
                }
            }
        }

        /// <summary>The first active object with that name, or null.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Scene.Objects)
            {
                if (!IsNull(go) && go.activeInHierarchy && go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>The first active object with that tag, or null.</summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Scene.Objects)
            {
                if (!IsNull(go) && go.activeInHierarchy && go.m_tag == tag)
                {
                    return go;
                }
            }
            return null;
        }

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
            foreach (Component c in m_components)
            {
                c.m_destroyed = true;
            }
            m_destroyed = true;
        }
    }
}
