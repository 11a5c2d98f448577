// Stand-in for the Unity engine (UnityEngine): Resources.Load. Prefabs are built from the plain file
// Resources/prefabs.txt, which names the scripts on each prefab's root and sets their fields:
//   Prefabs/UI/Panel: ScriptA, ScriptB     a prefab: its path, then the scripts on its root
//       Field = 12                         a number, flag, text or enum member
//       Field = @Prefabs/UI/Other          another prefab (for a GameObject field, or its script)
//       Field = +Prefabs/UI/Slot * 5       children built from another prefab (one, or a list of N)
//       Field = +Prefabs/UI/Slot in Root   the same, placed under the object of another field
//       + Prefabs/UI/Other                 a child built from another prefab
// A path that the file lacks gives a blank object (missing art), and so does any other asset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();
        private static Dictionary<string, List<string>> _prefabs;

        public static Object Load(string path)
        {
            // Unity's one-argument Load asks for an asset of any type, but this stub asks for a
            // GameObject, so it always gives a prefab, either built or blank.
            return Load(path, typeof(GameObject));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance == typeof(Object) || typeof(Component).IsAssignableFrom(systemTypeInstance))
            {
                var prefab = (GameObject)Load(path, typeof(GameObject));
                return systemTypeInstance == typeof(Object) ? prefab : prefab.GetComponent(systemTypeInstance);
            }
            string key = systemTypeInstance.Name + ":" + path;
            Object asset;
            if (_cache.TryGetValue(key, out asset))
            {
                return asset;
            }
            if (systemTypeInstance == typeof(GameObject))
            {
                return BuildPrefab(path, key);
            }
            asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
            asset.name = Path.GetFileName(path);
            _cache[key] = asset;
            return asset;
        }

        internal static void Unload()
        {
            _cache.Clear();
            _prefabs = null;
        }

        private static Dictionary<string, List<string>> Prefabs
        {
            get
            {
                if (_prefabs != null)
                {
                    return _prefabs;
                }
                _prefabs = new Dictionary<string, List<string>>();
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", "prefabs.txt");
                List<string> current = null;
                foreach (string raw in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
                {
                    string line = raw.Trim();
                    if (line.Length == 0 || line.StartsWith("#"))
                    {
                        continue;
                    }
                    if (char.IsWhiteSpace(raw[0]))
                    {
                        current?.Add(line);
                        continue;
                    }
                    int colon = line.IndexOf(':');
                    current = new List<string> { colon < 0 ? "" : line.Substring(colon + 1) };
                    _prefabs[colon < 0 ? line : line.Substring(0, colon).Trim()] = current;
                }
                return _prefabs;
            }
        }

        private static GameObject BuildPrefab(string path, string key)
        {
            bool wasBuilding = Engine.BuildingAsset;
            Engine.BuildingAsset = true;
            try
            {
                var root = new GameObject(Path.GetFileName(path));
                _cache[key] = root;
                List<string> lines;
                if (!Prefabs.TryGetValue(path, out lines))
                {
                    return root;
                }
                foreach (string script in lines[0].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    root.AddComponent(FindType(script.Trim()));
                }
                foreach (string line in lines.Skip(1))
                {
                    if (line.StartsWith("+"))
                    {
                        BuildChildren(root, line.Substring(1), typeof(GameObject));
                        continue;
                    }
                    int eq = line.IndexOf('=');
                    SetField(root, line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim());
                }
                Engine.FillBlanks(root, 0);
                return root;
            }
            finally
            {
                Engine.BuildingAsset = wasBuilding;
            }
        }

        private static void SetField(GameObject root, string fieldName, string value)
        {
            Component component;
            FieldInfo field = FindField(root, fieldName, out component);
            field.SetValue(component, Parse(root, field.FieldType, value));
        }

        private static FieldInfo FindField(GameObject root, string fieldName, out Component owner)
        {
            foreach (Component component in root._components.OfType<MonoBehaviour>())
            {
                FieldInfo field = Serialization.SerializedFields(component.GetType()).FirstOrDefault(f => f.Name == fieldName);
                if (field != null)
                {
                    owner = component;
                    return field;
                }
            }
            throw new ArgumentException("prefabs.txt: no field " + fieldName + " on the scripts of " + root.name);
        }

        /// <summary>The GameObject of a field of the root's scripts, made a blank child when still empty.</summary>
        private static GameObject FieldObject(GameObject root, string fieldName)
        {
            Component owner;
            FieldInfo field = FindField(root, fieldName, out owner);
            var value = (GameObject)field.GetValue(owner);
            if (value == null)
            {
                value = new GameObject(fieldName);
                value.transform.SetParent(root.transform, false);
                field.SetValue(owner, value);
            }
            return value;
        }

        private static object Parse(GameObject root, Type type, string value)
        {
            if (value.StartsWith("@"))
            {
                var prefab = (GameObject)Load(value.Substring(1).Trim(), typeof(GameObject));
                return type == typeof(GameObject) ? (object)prefab : prefab.GetComponent(type);
            }
            if (value.StartsWith("+"))
            {
                return BuildChildren(root, value.Substring(1), type);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, value);
            }
            return type == typeof(string) ? value : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>Children copied from a prefab, given as one object or as a list or array of N.</summary>
        private static object BuildChildren(GameObject root, string spec, Type type)
        {
            string[] placed = spec.Split(new[] { " in " }, StringSplitOptions.None);
            Transform parent = placed.Length > 1 ? FieldObject(root, placed[1].Trim()).transform : root.transform;
            string[] parts = placed[0].Split('*');
            int count = parts.Length > 1 ? int.Parse(parts[1].Trim(), CultureInfo.InvariantCulture) : 1;
            var prefab = (GameObject)Load(parts[0].Trim(), typeof(GameObject));
            Type element = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : type;
            var items = new List<object>();
            for (int i = 0; i < count; i++)
            {
                var child = (GameObject)Object.Instantiate(prefab, parent);
                child.name = prefab.name + (count > 1 ? " " + i : "");
                items.Add(element == typeof(GameObject) ? (object)child : child.GetComponent(element));
            }
            if (type.IsArray)
            {
                Array array = Array.CreateInstance(element, count);
                for (int i = 0; i < count; i++)
                {
                    array.SetValue(items[i], i);
                }
                return array;
            }
            if (type.IsGenericType)
            {
                var list = (IList)Activator.CreateInstance(type);
                items.ForEach(item => list.Add(item));
                return list;
            }
            return items[0];
        }

        /// <summary>A component type by its name or full name, among the game's and the stand-ins' assemblies.</summary>
        internal static Type FindType(string name)
        {
            AssemblyLoadContext context = AssemblyLoadContext.GetLoadContext(typeof(Resources).Assembly) ?? AssemblyLoadContext.Default;
            foreach (Assembly assembly in context.Assemblies)
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                Type found = types.FirstOrDefault(t => typeof(Component).IsAssignableFrom(t) && (t.FullName == name || t.Name == name));
                if (found != null)
                {
                    return found;
                }
            }
            throw new ArgumentException("prefabs.txt names a script that does not exist: " + name);
        }
    }
}
