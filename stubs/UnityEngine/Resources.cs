// Stand-in for Unity's Resources, written for this project: assets are files under Resources/ beside
// the running program. A prefab is a text file, one object a line:
//   name Type Type key=value ...
// indented two spaces a level below its parent; "#" starts a comment. key=value sets the field or
// property of that name on the object's transform or components; active=false hides the object.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Loads an asset at most once for each path and type, then hands back the same object. A
    /// prefab becomes a tree of objects kept out of the scene, built from its lines.
    /// </summary>
    public static class Resources
    {
        private static Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        /// <summary>GameObject from path.prefab, TextAsset from path.json, Sprite from path.png; no file: null.</summary>
        public static Object Load(string path, Type type)
        {
            if (loaded.TryGetValue((path, type), out Object asset))
            {
                return asset;
            }
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (type.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab"))
            {
                asset = LoadPrefab(file + ".prefab");
            }
            else if (type.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file + ".json"))
            {
                asset = new TextAsset { text = File.ReadAllText(file + ".json") };
            }
            else if (type.IsAssignableFrom(typeof(Sprite)) && File.Exists(file + ".png"))
            {
                // A sprite here carries only its name, with no texture or size, unlike Unity's,
                // which holds the image it was cut from.
                asset = new Sprite();
            }
            if (asset != null)
            {
                asset.name = Path.GetFileName(path);
                loaded[(path, type)] = asset;
            }
            return asset;
        }

        private static GameObject LoadPrefab(string file)
        {
            var stack = new List<GameObject>();
            foreach (var raw in File.ReadAllLines(file))
            {
                string line = raw.Split('#')[0].TrimEnd();
                if (line.Length == 0)
                {
                    continue;
                }
                int depth = (line.Length - line.TrimStart(' ').Length) / 2;
                string[] parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                var go = new GameObject(parts[0], true, false);
                if (depth > 0)
                {
                    go.transform.Attach(stack[depth - 1].transform);
                }
                stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(go);
                foreach (var part in parts.Skip(1).Where(p => !p.Contains('=')))
                {
                    go.AddComponent(FindType(part));
                }
                foreach (var part in parts.Skip(1).Where(p => p.Contains('=')))
                {
                    int eq = part.IndexOf('=');
                    Set(go, part.Substring(0, eq), part.Substring(eq + 1));
                }
            }
            return stack[0];
        }

        private static Dictionary<string, Type> types = new Dictionary<string, Type>();

        /// <summary>A component class, the engine's or the game's, by its name.</summary>
        private static Type FindType(string name)
        {
            if (!types.TryGetValue(name, out Type type))
            {
                type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                    .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t))
                    ?? throw new ArgumentException("no component class " + name);
                types[name] = type;
            }
            return type;
        }

        private static void Set(GameObject go, string key, string value)
        {
            if (key == "active")
            {
                go.SetActive(bool.Parse(value));
                return;
            }
            foreach (var c in go.components)
            {
                FieldInfo field = c.GetType().GetField(key);
                PropertyInfo property = c.GetType().GetProperty(key);
                if (field != null)
                {
                    field.SetValue(c, Convert(value, field.FieldType));
                    return;
                }
                if (property != null && property.CanWrite)
                {
                    property.SetValue(c, Convert(value, property.PropertyType));
                    return;
                }
            }
            throw new ArgumentException($"{go.name} has nothing called {key}");
        }

        private static object Convert(string value, Type type)
        {
            if (type == typeof(Vector3) || type == typeof(Vector2))
            {
                float[] f = value.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                var v = new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0);
                return type == typeof(Vector2) ? (object)(Vector2)v : v;
            }
            if (type == typeof(Sprite))
            {
                return Load<Sprite>(value);
            }
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
