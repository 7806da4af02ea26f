// Stand-in for the Unity engine: the base Object (null semantics, Instantiate, Destroy), the scene registry and message dispatch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace UnityEngine;

/// <summary>Base of every engine object; a destroyed object compares equal to null, like in Unity.</summary>
public class Object
{
    private string m_name = "";
    internal bool m_destroyed;

    /// <summary>The object's name (a component shares its GameObject's name).</summary>
    public string name
    {
        get => GetName();
        set => SetName(value);
    }

    internal virtual string GetName() => m_name;

    internal virtual void SetName(string value) => m_name = value;

    internal static bool IsNull(Object obj) => ReferenceEquals(obj, null) || obj.m_destroyed;

    public static bool operator ==(Object x, Object y)
    {
        bool xNull = IsNull(x), yNull = IsNull(y);
        return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
    }

    public static bool operator !=(Object x, Object y) => !(x == y);

    public static implicit operator bool(Object exists) => !IsNull(exists);

    public override bool Equals(object other) => other == null ? m_destroyed : ReferenceEquals(this, other);

    public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

    public override string ToString() => name;

    /// <summary>Clones a GameObject (or a Component's GameObject) with its children, or field-copies an asset; returns the clone's counterpart.</summary>
    public static Object Instantiate(Object original)
    {
        if (IsNull(original))
        {
            throw new ArgumentException("Instantiate: the object to clone is null or destroyed.");
        }
        return Cloner.Clone(original);
    }

    public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

    /// <summary>Destroys a GameObject, Component or asset at the end of the current frame.</summary>
    public static void Destroy(Object obj)
    {
        if (!IsNull(obj) && !Scene.PendingDestroy.Contains(obj))
        {
            Scene.PendingDestroy.Add(obj);
        }
    }

    /// <summary>All active GameObjects (for typeof(GameObject)), or all components of the type on active objects.</summary>
    public static Object[] FindObjectsOfType(Type type)
    {
        List<Object> found = new List<Object>();
        foreach (GameObject go in Scene.Objects)
        {
            if (IsNull(go) || !go.activeInHierarchy)
            {
                continue;
            }
            if (type.IsInstanceOfType(go))
            {
                found.Add(go);
            }
            else if (typeof(Component).IsAssignableFrom(type))
            {
                found.AddRange(go.m_components.FindAll(c => type.IsInstanceOfType(c) && !IsNull(c)));
            }
        }
        return found.ToArray();
    }

    internal virtual void DestroyNow() => m_destroyed = true;
}

/// <summary>The scene: every GameObject in creation order, and the destroys waiting for the end of the frame.</summary>
internal static class Scene
{
    internal static readonly List<GameObject> Objects = new List<GameObject>();
    internal static readonly List<Object> PendingDestroy = new List<Object>();

    /// <summary>Applies the pending destroys, including those queued while applying them.</summary>
    internal static void ApplyDestroys()
    {
        while (PendingDestroy.Count > 0)
        {
            Object obj = PendingDestroy[0];
            PendingDestroy.RemoveAt(0);
            if (!Object.IsNull(obj))
            {
                obj.DestroyNow();
            }
        }
    }
}

/// <summary>Calls Unity "magic" methods by name: no parameters, any visibility, the most derived declaration.</summary>
internal static class Messages
{
    private static readonly Dictionary<(Type, string), MethodInfo> m_cache = new Dictionary<(Type, string), MethodInfo>();

    internal static MethodInfo Find(Type type, string methodName)
    {
        if (m_cache.TryGetValue((type, methodName), out MethodInfo found))
        {
            return found;
        }
        for (Type t = type; t != null && found == null; t = t.BaseType)
        {
            found = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                m => m.Name == methodName && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition);
        }
        return m_cache[(type, methodName)] = found;
    }

    /// <summary>Invokes the method if the target has one; returns whether it did.</summary>
    internal static bool Invoke(object target, string methodName)
    {
        MethodInfo m = Find(target.GetType(), methodName);
        if (m == null)
        {
            return false;
        }
        try
        {
            m.Invoke(target, null);
        }
        catch (TargetInvocationException e) when (e.InnerException != null)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
        return true;
    }
}

/// <summary>Deep clone of a GameObject hierarchy, or field copy of an asset, for Instantiate.</summary>
internal static class Cloner
{
    internal static Object Clone(Object original)
    {
        if (original is GameObject || original is Component)
        {
            GameObject root = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(root, null, map);
            clone.name = root.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component src && !(src is Transform))
                {
                    CopyFields(src, pair.Value, map);
                }
            }
            clone.SetActive(true);
            return map[original];
        }
        Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
        CopyFields(original, copy, null);
        copy.name = original.name + "(Clone)";
        if (copy is ScriptableObject)
        {
            ScriptableObject.Init(copy);
        }
        return copy;
    }

    private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
    {
        GameObject clone = new GameObject(source.name);
        clone.m_activeSelf = parent != null && source.activeSelf;
        clone.tag = source.tag;
        clone.layer = source.layer;
        map[source] = clone;
        Transform st = source.transform, ct = clone.transform;
        ct.localPosition = st.localPosition;
        ct.localRotation = st.localRotation;
        if (parent != null)
        {
            ct.SetParentInternal(parent);
        }
        foreach (Component c in source.m_components)
        {
            if (c is Transform)
            {
                map[c] = ct;
                continue;
            }
            Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
            clone.Attach(cc);
            if (c is Behaviour b)
            {
                ((Behaviour)cc).m_enabled = b.m_enabled;
            }
            map[c] = cc;
        }
        foreach (Transform child in st.m_children)
        {
            CloneTree(child.gameObject, ct, map);
        }
        return clone;
    }

    /// <summary>Copies every instance field below the engine's base types, remapping references to parts of the clone.</summary>
    private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
    {
        for (Type t = source.GetType(); t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour)
            && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Transform); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                f.SetValue(target, CopyValue(f.GetValue(source), map));
            }
        }
    }

    private static object Remap(object value, Dictionary<Object, Object> map) =>
        map != null && value is Object o && map.TryGetValue(o, out Object mapped) ? mapped : value;

    /// <summary>Arrays and List&lt;T&gt; are copied (elements remapped); other values are remapped.</summary>
    private static object CopyValue(object value, Dictionary<Object, Object> map)
    {
        if (value is Array array && array.Rank == 1)
        {
            Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
            for (int i = 0; i < array.Length; i++)
            {
                copy.SetValue(Remap(array.GetValue(i), map), i);
            }
            return copy;
        }
        if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
        {
            IList copy = (IList)Activator.CreateInstance(value.GetType());
            foreach (object item in list)
            {
                copy.Add(Remap(item, map));
            }
            return copy;
        }
        return Remap(value, map);
    }
}
