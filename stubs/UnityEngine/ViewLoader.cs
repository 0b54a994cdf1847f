// Stand-in of the Unity engine's prefab deserializer: builds a view asset from the plain-text view format.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    internal static class ViewLoader
    {
        class Node
        {
            public string name, settings;
            public string[] types;
            public int line;
            public Node parent;
            public GameObject go;
            public readonly List<Node> children = new List<Node>();
        }

        internal static GameObject Load(string file)
        {
            string[] lines = File.ReadAllLines(file);
            List<Node> all = new List<Node>();
            List<Node> stack = new List<Node>();
            for (int i = 0; i < lines.Length; i++)
            {
                string raw = lines[i].TrimEnd();
                string text = raw.TrimStart(' ');
                if (text.Length == 0 || text.StartsWith("#")) continue;
                int spaces = raw.Length - text.Length;
                int depth = spaces / 2;
                if (spaces % 2 != 0 || text[0] == '\t' || (all.Count == 0 ? depth != 0 : depth < 1 || depth > stack.Count))
                {
                    throw Error(file, i + 1, "bad indentation (two spaces a level, one root)");
                }
                Node n = Parse(text, i + 1);
                stack.RemoveRange(depth, stack.Count - depth);
                if (depth > 0)
                {
                    n.parent = stack[depth - 1];
                    n.parent.children.Add(n);
                }
                stack.Add(n);
                all.Add(n);
            }
            if (all.Count == 0) throw Error(file, 1, "empty view");

            foreach (Node n in all)
            {
                n.go = new GameObject(n.name, true, true);
                if (n.parent != null)
                {
                    n.go.m_Transform.m_Parent = n.parent.go.m_Transform;
                    n.parent.go.m_Transform.m_Children.Add(n.go.m_Transform);
                }
                foreach (string typeName in n.types)
                {
                    Type t = Resources.FindType(typeName);
                    if (t == null || !typeof(Component).IsAssignableFrom(t)) throw Error(file, n.line, "unknown component type " + typeName);
                    n.go.AddComponent(t);
                }
            }
            foreach (Node n in all) FillFields(n, file);
            AddBlanks(all);
            all[0].go.Walk(g => { g.m_Components.ForEach(c => Serialization.FillDefaults(c)); return true; });
            foreach (Node n in all) ApplySettings(n, file);
            return all[0].go;
        }

        static Node Parse(string text, int line)
        {
            Node n = new Node { line = line, types = new string[0] };
            int bar = text.IndexOf('|');
            if (bar >= 0)
            {
                n.settings = text.Substring(bar + 1);
                text = text.Substring(0, bar);
            }
            int colon = text.IndexOf(':');
            n.name = (colon >= 0 ? text.Substring(0, colon) : text).Trim();
            if (colon >= 0) n.types = text.Substring(colon + 1).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            return n;
        }

        static bool IsSceneType(Type t) => t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);

        /// <summary>
        /// Unity links serialized references by stored object IDs. Here a GameObject or component
        /// field is filled from the nearest descendant named like the field, searched breadth
        /// first. A list or array field takes that descendant's children. A single field whose
        /// component type lies outside the engine assembly may also match any object under the
        /// root, or the object itself if it has that component.
        /// </summary>
        static void FillFields(Node n, string file)
        {
            foreach (Component c in n.go.m_Components.ToArray())
            {
                foreach (FieldInfo f in Serialization.Fields(c.GetType()))
                {
                    Type elem = Serialization.ElementType(f.FieldType);
                    if (!IsSceneType(elem ?? f.FieldType)) continue;
                    Node match = FindDescendant(n, f.Name);
                    if (match == null && elem == null && f.FieldType.Assembly != typeof(Object).Assembly && typeof(Component).IsAssignableFrom(f.FieldType))
                    {
                        match = FindDescendant(Root(n), f.Name) ?? (n.go.GetComponent(f.FieldType) != null ? n : null);
                    }
                    if (match == null) continue;
                    if (elem == null)
                    {
                        f.SetValue(c, Resolve(match, f.FieldType, file));
                        continue;
                    }
                    IList list = f.FieldType.IsArray ? Array.CreateInstance(elem, match.children.Count) : (IList)Activator.CreateInstance(f.FieldType);
                    for (int i = 0; i < match.children.Count; i++)
                    {
                        object item = Resolve(match.children[i], elem, file);
                        if (f.FieldType.IsArray) list[i] = item;
                        else list.Add(item);
                    }
                    f.SetValue(c, list);
                }
            }
        }

        static Node Root(Node n) => n.parent == null ? n : Root(n.parent);

        static Node FindDescendant(Node n, string name)
        {
            Queue<Node> queue = new Queue<Node>(n.children);
            while (queue.Count > 0)
            {
                Node d = queue.Dequeue();
                if (d.name == name) return d;
                d.children.ForEach(queue.Enqueue);
            }
            return null;
        }

        static object Resolve(Node n, Type type, string file)
        {
            if (type == typeof(GameObject)) return n.go;
            Component c = n.go.GetComponent(type);
            if (c != null) return c;
            if (type.IsAbstract || type.IsInterface)
            {
                Debug.LogWarning(file + ":" + n.line + ": " + n.name + " has no " + type.Name);
                return null;
            }
            // Unlike Unity, where a reference to a missing component stays null, here a concrete
            // type is added to the matched object.
            return n.go.AddComponent(type);
        }

        /// <summary>
        /// Unity leaves an unassigned reference field null. Here a null GameObject or Transform
        /// field, or a null field of a concrete UnityEngine component type declared outside the
        /// engine assembly, gets a new child object named after the field. That child is then
        /// queued, so its own fields are handled the same way.
        /// </summary>
        static void AddBlanks(List<Node> all)
        {
            Queue<GameObject> queue = new Queue<GameObject>();
            all.ForEach(n => queue.Enqueue(n.go));
            while (queue.Count > 0)
            {
                GameObject go = queue.Dequeue();
                foreach (Component c in go.m_Components.ToArray())
                {
                    foreach (FieldInfo f in Serialization.Fields(c.GetType()))
                    {
                        Type t = f.FieldType;
                        bool blank = t == typeof(GameObject) || typeof(Transform).IsAssignableFrom(t)
                            || f.DeclaringType.Assembly != typeof(Object).Assembly && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t.Namespace != null && (t.Namespace == "UnityEngine" || t.Namespace.StartsWith("UnityEngine."));
                        if (!blank || f.GetValue(c) != null) continue;
                        GameObject b = new GameObject(f.Name, true, true);
                        b.m_Transform.m_Parent = go.m_Transform;
                        go.m_Transform.m_Children.Add(b.m_Transform);
                        f.SetValue(c, t == typeof(GameObject) ? (object)b : b.AddComponent(t));
                        queue.Enqueue(b);
                    }
                }
            }
        }

        static void ApplySettings(Node n, string file)
        {
            if (n.settings == null) return;
            foreach (string part in n.settings.Split(';'))
            {
                if (part.Trim().Length == 0) continue;
                int eq = part.IndexOf('=');
                if (eq < 0) throw Error(file, n.line, "setting without '=': " + part.Trim());
                string key = part.Substring(0, eq).Trim(), value = part.Substring(eq + 1).Trim();
                try
                {
                    if (key == "active") n.go.SetActive(bool.Parse(value));
                    else if (!Set(n.go.m_Components, key, value, n, file) && !Set(new object[] { n.go }, key, value, n, file)) throw Error(file, n.line, "no component has a public member " + key);
                }
                catch (FormatException e)
                {
                    throw Error(file, n.line, key + "=" + value + ": " + e.Message);
                }
            }
        }

        static bool Set(IEnumerable targets, string key, string value, Node n, string file)
        {
            object Value(Type t)
            {
                if (!IsSceneType(t)) return Convert(value, t);
                Node match = FindDescendant(Root(n), value) ?? throw Error(file, n.line, key + ": no object named " + value);
                return Resolve(match, t, file);
            }

            foreach (object target in targets)
            {
                foreach (PropertyInfo p in target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (p.Name != key || p.SetMethod == null || !p.SetMethod.IsPublic) continue;
                    p.SetValue(target, Value(p.PropertyType));
                    return true;
                }
                FieldInfo f = target.GetType().GetField(key, BindingFlags.Public | BindingFlags.Instance);
                if (f != null && !f.IsInitOnly)
                {
                    f.SetValue(target, Value(f.FieldType));
                    return true;
                }
            }
            return false;
        }

        internal static object Convert(string s, Type t)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;
            if (t == typeof(string)) return s.Replace("\\n", "\n");
            if (t == typeof(bool)) return bool.Parse(s);
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (t == typeof(Color) && s.StartsWith("#"))
            {
                uint v = uint.Parse(s.Substring(1), NumberStyles.HexNumber, inv);
                if (s.Length == 7) v = v << 8 | 0xFF;
                return new Color((v >> 24) / 255f, (v >> 16 & 0xFF) / 255f, (v >> 8 & 0xFF) / 255f, (v & 0xFF) / 255f);
            }
            if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color) || t == typeof(Rect))
            {
                float[] v = Array.ConvertAll(s.Split(','), x => float.Parse(x, inv));
                float At(int i, float d) => i < v.Length ? v[i] : d;
                if (t == typeof(Vector2)) return new Vector2(At(0, 0), At(1, 0));
                if (t == typeof(Vector3)) return new Vector3(At(0, 0), At(1, 0), At(2, 0));
                if (t == typeof(Color)) return new Color(At(0, 0), At(1, 0), At(2, 0), At(3, 1));
                return new Rect(At(0, 0), At(1, 0), At(2, 0), At(3, 0));
            }
            return System.Convert.ChangeType(s, t, inv);
        }

        static Exception Error(string file, int line, string message) => new InvalidDataException(file + ":" + line + ": " + message);
    }
}
