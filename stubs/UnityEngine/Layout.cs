// Stand-in for Unity's prefab assets: builds a template GameObject from a .layout text file (not the real engine).
// One node a line, two spaces of indent per level: `[-]Name[: Comp1, Comp2(member=value, ...)]`, `#` starts a comment.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Layout
    {
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject Build(string text, string file)
        {
            bool wasTemplate = World.templateMode;
            World.templateMode = true;
            try
            {
                var path = new List<GameObject>();
                var values = new List<(Component, string)>();
                foreach (var raw in text.Split('\n'))
                {
                    var line = Split(raw, '#', 1)[0].TrimEnd();
                    if (line.Trim().Length == 0) continue;
                    int depth = (line.Length - line.TrimStart(' ').Length) / 2;
                    if (depth > path.Count || depth == 0 && path.Count > 0) throw new FormatException("bad indent: " + raw);
                    line = line.Trim();
                    bool inactive = line.StartsWith("-");
                    var parts = line.TrimStart('-').Split(':', 2);
                    var go = new GameObject(parts[0].Trim());
                    go.SetActiveFlag(!inactive);
                    path.RemoveRange(depth, path.Count - depth);
                    if (depth > 0) go.transform.SetParent(path[depth - 1].transform, false);
                    path.Add(go);
                    if (parts.Length == 1) continue;
                    foreach (var spec in Split(parts[1], ',').Select(s => s.Trim()).Where(s => s.Length > 0))
                    {
                        int open = spec.IndexOf('(');
                        var name = (open < 0 ? spec : spec.Substring(0, open)).Trim();
                        var type = FindType(name) ?? throw new FormatException("unknown component " + name);
                        var c = go.AddComponent(type);
                        if (open >= 0) values.Add((c, spec.Substring(open + 1, spec.LastIndexOf(')') - open - 1)));
                    }
                }
                if (path.Count == 0) throw new FormatException("empty layout");
                foreach (var (c, args) in values)
                    foreach (var (member, value) in Arguments(args)) Assign(c, member, value, path[0]);
                return path[0];
            }
            catch (Exception e) { Debug.LogError("Layout " + file + ": " + e.Message); return null; }
            finally { World.templateMode = wasTemplate; }
        }

        // Splits on the separator outside brackets and double quotes.
        static List<string> Split(string s, char separator, int max = int.MaxValue)
        {
            var parts = new List<string>();
            int depth = 0, start = 0;
            bool quoted = false;
            for (int i = 0; i < s.Length && parts.Count < max; i++)
            {
                char ch = s[i];
                if (ch == '"') quoted = !quoted;
                else if (!quoted && ch == '(') depth++;
                else if (!quoted && ch == ')') depth--;
                else if (!quoted && depth == 0 && ch == separator) { parts.Add(s.Substring(start, i - start)); start = i + 1; }
            }
            parts.Add(s.Substring(start));
            return parts;
        }

        // `a=1,2, b=x` -> (a, "1,2"), (b, "x"): a piece without '=' continues the previous value.
        static IEnumerable<(string, string)> Arguments(string args)
        {
            var list = new List<(string, string)>();
            foreach (var piece in Split(args, ','))
            {
                int eq = piece.IndexOf('=');
                if (eq < 0) { var (k, v) = list[list.Count - 1]; list[list.Count - 1] = (k, v + "," + piece); }
                else list.Add((piece.Substring(0, eq).Trim(), piece.Substring(eq + 1)));
            }
            return list.Select(a => (a.Item1, Unquote(a.Item2.Trim())));
        }
        static string Unquote(string s) => s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;

        /// <summary>
        /// Only public fields and writable public properties are set here, whereas Unity's prefab
        /// data fills public and [SerializeField] fields and never properties.
        /// </summary>
        static void Assign(Component c, string member, string value, GameObject root)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
            var field = c.GetType().GetField(member, flags);
            var property = field == null ? c.GetType().GetProperty(member, flags) : null;
            var type = field?.FieldType ?? (property?.CanWrite == true ? property.PropertyType : null)
                ?? throw new FormatException(c.GetType().Name + " has no settable " + member);
            var converted = Convert(value, type, root);
            if (field != null) field.SetValue(c, converted); else property.SetValue(c, converted);
        }

        static object Convert(string s, Type type, GameObject root)
        {
            if (type == typeof(string)) return s;
            if (type == typeof(bool)) return bool.Parse(s);
            if (type.IsEnum) return Enum.Parse(type, s, true);
            if (type.IsPrimitive || type == typeof(decimal)) return System.Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
            if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color))
            {
                var f = s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
                if (type == typeof(Vector2)) return new Vector2(f[0], f[1]);
                if (type == typeof(Vector3)) return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0);
                return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1);
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var node = s == "." ? root.transform : root.transform.Find(s) ?? throw new FormatException("no node " + s);
                return type == typeof(GameObject) ? node.gameObject : node.GetComponent(type) ?? throw new FormatException("no " + type.Name + " on " + s);
            }
            if (typeof(Object).IsAssignableFrom(type)) return Resources.Load(s, type) ?? throw new FormatException("no resource " + s);
            var element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
            if (element != null)
            {
                var items = s.Length == 0 ? new object[0] : s.Split('|').Select(x => Convert(x, element, root)).ToArray();
                if (type.IsArray) { var a = Array.CreateInstance(element, items.Length); items.CopyTo(a, 0); return a; }
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in items) list.Add(item);
                return list;
            }
            if (type.GetConstructor(new[] { typeof(string) }) is ConstructorInfo ctor) return ctor.Invoke(new object[] { s });
            throw new FormatException("cannot read " + type.Name + " from " + s);
        }

        static Type FindType(string name)
        {
            if (types.TryGetValue(name, out var found)) return found;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { all = e.Types.Where(t => t != null).ToArray(); }
                found = all.FirstOrDefault(t => (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
                if (found != null) break;
            }
            return types[name] = found;
        }
    }
}
