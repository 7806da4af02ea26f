// Stand-in for the Unity engine: Resources, loading JSON data assets from the Resources folder beside the program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine;

/// <summary>Loads JSON assets from Resources/ beside the program, cached by path: {"$type": "T", ...} or {"$prefab": [...]}.</summary>
public static class Resources
{
    private static readonly Dictionary<string, Object> m_cache = new Dictionary<string, Object>();
    private static readonly Dictionary<string, Type> m_types = new Dictionary<string, Type>();

    private static string RootPath => Path.Combine(AppContext.BaseDirectory, "Resources");

    /// <summary>The asset at that path (no extension, '/' separated), or null if there is none.</summary>
    public static Object Load(string path)
    {
        path = Normalize(path);
        if (m_cache.TryGetValue(path, out Object cached))
        {
            return cached;
        }
        // Reads a .json file from the Resources folder in the program's base directory, whereas
        // Unity loads assets that the editor serialized into its own Resources folders and does
        // not parse JSON.
        string file = Path.Combine(RootPath, path.Replace('/', Path.DirectorySeparatorChar) + ".json");
        if (!File.Exists(file))
        {
            return null;
        }
        using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
        {
            return Create(path, doc.RootElement);
        }
    }

    /// <summary>The asset at that path if it is (or, for a prefab, has a component) of that type; else null.</summary>
    public static Object Load(string path, Type type) => Match(Load(path), type);

    public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

    /// <summary>Every asset in that folder and its sub-folders matching the type, ordered by path.</summary>
    public static Object[] LoadAll(string path, Type type)
    {
        path = Normalize(path);
        string dir = path.Length == 0 ? RootPath : Path.Combine(RootPath, path.Replace('/', Path.DirectorySeparatorChar));
        List<Object> found = new List<Object>();
        if (!Directory.Exists(dir))
        {
            return found.ToArray();
        }
        List<string> paths = new List<string>();
        foreach (string file in Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories))
        {
            string rel = Path.GetRelativePath(RootPath, file).Replace(Path.DirectorySeparatorChar, '/');
            paths.Add(rel.Substring(0, rel.Length - ".json".Length));
        }
        paths.Sort(StringComparer.Ordinal);
        foreach (string p in paths)
        {
            Object obj = Load(p, type);
            if (!Object.IsNull(obj))
            {
                found.Add(obj);
            }
        }
        return found.ToArray();
    }

    internal static void ClearCache() => m_cache.Clear();

    private static string Normalize(string path) => (path ?? "").Replace('\\', '/').Trim('/');

    private static Exception Fail(string kind, string path, string what) => new InvalidDataException("Resources: " + kind + " '" + path + "'" + what);

    private static Object Match(Object obj, Type type)
    {
        if (Object.IsNull(obj) || type == null || type.IsInstanceOfType(obj))
        {
            return obj;
        }
        return obj is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
    }

    private static Object Create(string path, JsonElement root)
    {
        if (root.ValueKind != JsonValueKind.Object)
        {
            throw Fail("asset", path, " is not a JSON object.");
        }
        string assetName = path.Substring(path.LastIndexOf('/') + 1);
        if (root.TryGetProperty("$prefab", out JsonElement parts))
        {
            return CreatePrefab(path, assetName, parts);
        }
        if (!root.TryGetProperty("$type", out JsonElement typeName))
        {
            throw Fail("asset", path, " has neither \"$type\" nor \"$prefab\".");
        }
        Type type = FindType(typeName.GetString(), path);
        if (!typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
        {
            throw Fail("asset", path, ": " + type.Name + " is not an asset type (components go in a \"$prefab\").");
        }
        Object asset = (Object)Activator.CreateInstance(type, true);
        asset.name = assetName;
        m_cache[path] = asset;
        SetMembers(asset, root, path);
        if (asset is ScriptableObject)
        {
            ScriptableObject.Init(asset);
        }
        return asset;
    }

    /// <summary>An inactive GameObject with the listed components.</summary>
    private static GameObject CreatePrefab(string path, string assetName, JsonElement parts)
    {
        GameObject go = new GameObject(assetName);
        // The prefab becomes a live GameObject that is kept inactive, whereas in Unity a prefab
        // loaded through Resources is an asset outside any scene.
        go.SetActive(false);
        m_cache[path] = go;
        if (parts.ValueKind != JsonValueKind.Array)
        {
            throw Fail("prefab", path, ": \"$prefab\" must be an array of components.");
        }
        HashSet<Component> listed = new HashSet<Component>();
        foreach (JsonElement part in parts.EnumerateArray())
        {
            if (part.ValueKind != JsonValueKind.Object || !part.TryGetProperty("$type", out JsonElement typeName))
            {
                throw Fail("prefab", path, ": each component needs a \"$type\".");
            }
            Type type = FindType(typeName.GetString(), path);
            if (!typeof(Component).IsAssignableFrom(type))
            {
                throw Fail("prefab", path, ": " + type.Name + " is not a Component.");
            }
            // Reuse a component already added by [RequireComponent] (or the Transform) if no entry claimed it yet.
            Component component = go.m_components.Find(c => c.GetType() == type && !listed.Contains(c)) ?? go.AddComponent(type);
            listed.Add(component);
            SetMembers(component, part, path);
        }
        return go;
    }

    /// <summary>The type with that full or simple name in the loaded assemblies.</summary>
    private static Type FindType(string name, string path)
    {
        if (string.IsNullOrEmpty(name))
        {
            throw Fail("asset", path, ": empty \"$type\".");
        }
        if (m_types.TryGetValue(name, out Type found))
        {
            return found;
        }
        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types;
            }
            found = Array.Find(types, t => t != null && (t.FullName == name || t.Name == name));
            if (found != null)
            {
                return m_types[name] = found;
            }
        }
        throw Fail("asset", path, ": no type named '" + name + "' in the loaded assemblies.");
    }

    /// <summary>Sets public fields and settable properties from the JSON object's keys; "$type" is skipped, other "$" or unknown keys throw.</summary>
    private static void SetMembers(object target, JsonElement json, string path)
    {
        Type type = target.GetType();
        foreach (JsonProperty p in json.EnumerateObject())
        {
            if (p.Name == "$type")
            {
                continue;
            }
            if (p.Name.StartsWith("$", StringComparison.Ordinal))
            {
                throw Fail("asset", path, ": unknown key '" + p.Name + "' in " + type.Name + ".");
            }
            string member = type.Name + "." + p.Name;
            FieldInfo field = type.GetField(p.Name, BindingFlags.Public | BindingFlags.Instance);
            PropertyInfo prop;
            if (field != null && !field.IsInitOnly)
            {
                field.SetValue(target, Convert(p.Value, field.FieldType, path, member));
            }
            else if ((prop = type.GetProperty(p.Name, BindingFlags.Public | BindingFlags.Instance)) != null
                && prop.GetSetMethod() != null && prop.GetIndexParameters().Length == 0)
            {
                // Unlike Unity's serializer, which fills fields and skips properties, this stub
                // also writes public properties that have a setter. It also ignores private fields
                // marked for serialization.
                prop.SetValue(target, Convert(p.Value, prop.PropertyType, path, member));
            }
            else
            {
                // A key with no matching member throws here, whereas Unity's deserialization skips
                // data it cannot match.
                throw Fail("asset", path, ": " + type.Name + " has no public field or settable property '" + p.Name + "'.");
            }
        }
    }

    private static object Convert(JsonElement value, Type type, string path, string member)
    {
        try
        {
            return ConvertValue(value, type, path, member);
        }
        catch (Exception e) when (e is FormatException || e is InvalidOperationException || e is ArgumentException)
        {
            throw new InvalidDataException("Resources: asset '" + path + "': cannot read " + member + " (" + type.Name + ") from " + value.GetRawText() + ": " + e.Message, e);
        }
    }

    /// <summary>Primitives, enums (names, "A, B" flags, or numbers), asset paths, arrays, List&lt;T&gt; and nested objects.</summary>
    private static object ConvertValue(JsonElement value, Type type, string path, string member)
    {
        if (value.ValueKind == JsonValueKind.Null)
        {
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
        type = Nullable.GetUnderlyingType(type) ?? type;
        if (type.IsEnum)
        {
            return value.ValueKind == JsonValueKind.Number ? Enum.ToObject(type, value.GetInt64()) : Enum.Parse(type, value.GetString());
        }
        switch (Type.GetTypeCode(type))
        {
            case TypeCode.String: return value.GetString();
            case TypeCode.Boolean: return value.GetBoolean();
            case TypeCode.Int32: return value.GetInt32();
            case TypeCode.Single: return value.GetSingle();
            case TypeCode.Double: return value.GetDouble();
            case TypeCode.Int64: return value.GetInt64();
        }
        if (typeof(Object).IsAssignableFrom(type))
        {
            string refPath = value.GetString();
            Object asset = Load(refPath);
            if (Object.IsNull(asset))
            {
                throw Fail("asset", path, ": " + member + " names a missing asset '" + refPath + "'.");
            }
            Object matched = Match(asset, type);
            if (Object.IsNull(matched))
            {
                throw Fail("asset", path, ": " + member + " needs a " + type.Name + " but '" + refPath + "' is a " + asset.GetType().Name + ".");
            }
            return matched;
        }
        bool isList = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        if (type.IsArray || isList)
        {
            Type element = isList ? type.GetGenericArguments()[0] : type.GetElementType();
            IList list = isList ? (IList)Activator.CreateInstance(type) : Array.CreateInstance(element, value.GetArrayLength());
            int i = 0;
            foreach (JsonElement item in value.EnumerateArray())
            {
                object converted = Convert(item, element, path, member + "[" + i + "]");
                if (isList)
                {
                    list.Add(converted);
                }
                else
                {
                    list[i] = converted;
                }
                i++;
            }
            return list;
        }
        if (value.ValueKind == JsonValueKind.Object)
        {
            object obj = Activator.CreateInstance(type, true);
            SetMembers(obj, value, path);
            return obj;
        }
        throw Fail("asset", path, ": cannot read " + member + " of type " + type.Name + " from " + value.GetRawText() + ".");
    }
}
