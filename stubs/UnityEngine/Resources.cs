// Stand-in for the Unity engine: Resources, loading JSON data assets from the Resources folder beside the program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Loads assets from JSON files under Resources/ beside the running program, cached by path.
    /// <c>{"$type": "T", "Field": value, ...}</c> is an asset of type T; <c>{"$prefab": [{"$type": "C", ...}, ...]}</c>
    /// is an inactive GameObject with those components. A field of an Object type holds another asset's path.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Object> m_cache = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> m_types = new Dictionary<string, Type>();
        private static string m_root;

        /// <summary>The folder the assets are read from (default: Resources beside the program).</summary>
        public static string RootPath
        {
            get
            {
                return m_root ?? Path.Combine(AppContext.BaseDirectory, "Resources");
            }
            set
            {
                m_root = value;
                m_cache.Clear();
            }
        }

        /// <summary>The asset at that path (no extension, '/' separated), or null if there is none.</summary>
        public static Object Load(string path)
        {
            path = Normalize(path);
            if (m_cache.TryGetValue(path, out Object cached))
            {
                return cached;
            }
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
        public static Object Load(string path, Type type)
        {
            return Match(Load(path), type);
        }

        /// <summary>The asset at that path as T, or null.</summary>
        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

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

        internal static void ClearCache()
        {
            m_cache.Clear();
        }

        private static string Normalize(string path)
        {
            return (path ?? "").Replace('\\', '/').Trim('/');
        }

        private static Object Match(Object obj, Type type)
        {
            if (Object.IsNull(obj) || type == null || type.IsInstanceOfType(obj))
            {
                return obj;
            }
            if (obj is GameObject go && typeof(Component).IsAssignableFrom(type))
            {
                return go.GetComponent(type);
            }
            return null;
        }

        private static Object Create(string path, JsonElement root)
        {
            if (root.ValueKind != JsonValueKind.Object)
            {
                throw new InvalidDataException("Resources: asset '" + path + "' is not a JSON object.");
            }
            string assetName = path.Substring(path.LastIndexOf('/') + 1);
            if (root.TryGetProperty("$prefab", out JsonElement parts))
            {
                return CreatePrefab(path, assetName, root, parts);
            }
            if (!root.TryGetProperty("$type", out JsonElement typeName))
            {
                throw new InvalidDataException("Resources: asset '" + path + "' has neither \"$type\" nor \"$prefab\".");
            }
            Type type = FindType(typeName.GetString(), path);
            if (!typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
            {
                throw new InvalidDataException("Resources: asset '" + path + "': " + type.Name + " is not an asset type (components go in a \"$prefab\").");
            }
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = assetName;
            m_cache[path] = asset;
            SetMembers(asset, root, path);
            if (asset is ScriptableObject)
            {
                Messages.Invoke(asset, "Awake");
                Messages.Invoke(asset, "OnEnable");
            }
            return asset;
        }

        private static GameObject CreatePrefab(string path, string assetName, JsonElement root, JsonElement parts)
        {
            GameObject go = new GameObject(assetName);
            go.SetActive(false);
            m_cache[path] = go;
            foreach (JsonProperty p in root.EnumerateObject())
            {
                if (p.Name == "$layer")
                {
                    go.layer = p.Value.GetInt32();
                }
                else if (p.Name == "$tag")
                {
                    go.tag = p.Value.GetString();
                }
                else if (p.Name != "$prefab")
                {
                    throw new InvalidDataException("Resources: prefab '" + path + "': unknown key '" + p.Name + "' (expected $prefab, $layer, $tag).");
                }
            }
            if (parts.ValueKind != JsonValueKind.Array)
            {
                throw new InvalidDataException("Resources: prefab '" + path + "': \"$prefab\" must be an array of components.");
            }
            HashSet<Component> listed = new HashSet<Component>();
            foreach (JsonElement part in parts.EnumerateArray())
            {
                if (part.ValueKind != JsonValueKind.Object || !part.TryGetProperty("$type", out JsonElement typeName))
                {
                    throw new InvalidDataException("Resources: prefab '" + path + "': each component needs a \"$type\".");
                }
                Type type = FindType(typeName.GetString(), path);
                if (!typeof(Component).IsAssignableFrom(type))
                {
                    throw new InvalidDataException("Resources: prefab '" + path + "': " + type.Name + " is not a Component.");
                }
                // Reuse a component already added by [RequireComponent] (or the Transform) if no entry claimed it yet.
                Component component = null;
                foreach (Component existing in go.m_components)
                {
                    if (existing.GetType() == type && !listed.Contains(existing))
                    {
                        component = existing;
                        break;
                    }
                }
                if (component == null)
                {
                    component = go.AddComponent(type);
                }
                listed.Add(component);
                SetMembers(component, part, path);
            }
            return go;
        }

        private static Type FindType(string name, string path)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new InvalidDataException("Resources: asset '" + path + "': empty \"$type\".");
            }
            if (m_types.TryGetValue(name, out Type cached))
            {
                return cached;
            }
            Type found = null;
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
                foreach (Type t in types)
                {
                    if (t != null && (t.FullName == name || t.Name == name))
                    {
                        found = t;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            if (found == null)
            {
                throw new InvalidDataException("Resources: asset '" + path + "': no type named '" + name + "' in the loaded assemblies.");
            }
            m_types[name] = found;
            return found;
        }

        /// <summary>Sets public fields and settable properties from the JSON object's keys ("$" keys skipped).</summary>
        private static void SetMembers(object target, JsonElement json, string path)
        {
            Type type = target.GetType();
            foreach (JsonProperty p in json.EnumerateObject())
            {
                if (p.Name.StartsWith("$", StringComparison.Ordinal))
                {
                    if (p.Name == "$type")
                    {
                        continue;
                    }
                    throw new InvalidDataException("Resources: asset '" + path + "': unknown key '" + p.Name + "' in " + type.Name + ".");
                }
                FieldInfo field = type.GetField(p.Name, BindingFlags.Public | BindingFlags.Instance);
                if (field != null && !field.IsInitOnly)
                {
                    field.SetValue(target, Convert(p.Value, field.FieldType, path, type.Name + "." + p.Name));
                    continue;
                }
                PropertyInfo prop = type.GetProperty(p.Name, BindingFlags.Public | BindingFlags.Instance);
                if (prop != null && prop.CanWrite && prop.GetSetMethod() != null && prop.GetIndexParameters().Length == 0)
                {
                    prop.SetValue(target, Convert(p.Value, prop.PropertyType, path, type.Name + "." + p.Name));
                    continue;
                }
                throw new InvalidDataException("Resources: asset '" + path + "': " + type.Name + " has no public field or settable property '" + p.Name + "'.");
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

        private static object ConvertValue(JsonElement value, Type type, string path, string member)
        {
            if (value.ValueKind == JsonValueKind.Null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            Type nullable = Nullable.GetUnderlyingType(type);
            if (nullable != null)
            {
                type = nullable;
            }
            if (type == typeof(string))
            {
                return value.GetString();
            }
            if (type == typeof(bool))
            {
                return value.GetBoolean();
            }
            if (type == typeof(int))
            {
                return value.GetInt32();
            }
            if (type == typeof(float))
            {
                return value.GetSingle();
            }
            if (type == typeof(double))
            {
                return value.GetDouble();
            }
            if (type == typeof(long))
            {
                return value.GetInt64();
            }
            if (type.IsEnum)
            {
                if (value.ValueKind == JsonValueKind.Number)
                {
                    return Enum.ToObject(type, value.GetInt64());
                }
                return Enum.Parse(type, value.GetString());
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                string refPath = value.GetString();
                Object asset = Load(refPath);
                if (Object.IsNull(asset))
                {
                    throw new InvalidDataException("Resources: asset '" + path + "': " + member + " names a missing asset '" + refPath + "'.");
                }
                Object matched = Match(asset, type);
                if (Object.IsNull(matched))
                {
                    throw new InvalidDataException("Resources: asset '" + path + "': " + member + " needs a " + type.Name + " but '" + refPath + "' is a " + asset.GetType().Name + ".");
                }
                return matched;
            }
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                Array array = Array.CreateInstance(element, value.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in value.EnumerateArray())
                {
                    array.SetValue(Convert(item, element, path, member + "[" + i + "]"), i);
                    i++;
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                int i = 0;
                foreach (JsonElement item in value.EnumerateArray())
                {
                    list.Add(Convert(item, element, path, member + "[" + i + "]"));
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
            throw new InvalidDataException("Resources: asset '" + path + "': cannot read " + member + " of type " + type.Name + " from " + value.GetRawText() + ".");
        }
    }
}
