// Stand-in for the object bookkeeping of Unity's scene: live objects, activation messages, destroys (not the real engine).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        // The thread that first makes an object is the main thread, as Unity's context is there before any script runs.
        static World() => Engine.UseThisThread();

        internal static bool templateMode;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();

        internal static IEnumerable<GameObject> Roots => objects.Where(g => !g.dead && g.transform.parentT == null).ToArray();

        internal static void Refresh(GameObject g)
        {
            if (g == null || !g.Live) return;
            foreach (var c in g.components.ToArray()) (c as MonoBehaviour)?.Sync();
            foreach (var t in g.rectTransform.children.ToArray()) Refresh(t.go);
        }

        /// <summary>
        /// Only null public array and List&lt;&gt; fields are filled here, unlike Unity's
        /// serializer, which also fills [SerializeField] private fields and creates instances for
        /// fields of serializable class types.
        /// </summary>
        internal static void FillEmptyLists(Component c)
        {
            foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (f.GetValue(c) == null && (f.FieldType.IsArray || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
                    f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
        }

        /// <summary>
        /// Leading and trailing slashes are trimmed, so "/Name" searches the whole active hierarchy
        /// here, unlike Unity's GameObject.Find, where a leading slash limits the search to root
        /// objects.
        /// </summary>
        internal static GameObject Find(string path)
        {
            var parts = path.Trim('/').Split('/', 2);
            if (parts.Length == 1)
            {
                foreach (var r in Roots) if (Search(r, path) is GameObject g) return g;
                return null;
            }
            foreach (var r in Roots)
                if (r.name == parts[0] && Walk(r, parts[1].Split('/'), 0) is GameObject g) return g;
            return null;
        }
        // Active objects only: among children of the same name, the active one is taken.
        static GameObject Walk(GameObject g, string[] names, int i)
        {
            if (!g.activeInHierarchy) return null;
            if (i == names.Length) return g;
            foreach (var c in g.rectTransform.children) if (c.go.name == names[i] && Walk(c.go, names, i + 1) is GameObject r) return r;
            return null;
        }
        static GameObject Search(GameObject g, string name)
        {
            if (!g.activeInHierarchy) return null;
            if (g.name == name) return g;
            foreach (var c in g.rectTransform.children) if (Search(c.go, name) is GameObject r) return r;
            return null;
        }

        internal static void Destroy(Object o, bool now)
        {
            if (!o) return;
            if (!now)
            {
                if (!o.pendingDestroy) { o.pendingDestroy = true; pendingDestroy.Add(o); }
                return;
            }
            switch (o)
            {
                case GameObject g:
                    var all = new List<GameObject>();
                    Collect(g, all);
                    var mbs = all.SelectMany(x => x.components.OfType<MonoBehaviour>()).ToList();
                    foreach (var mb in mbs)
                    {
                        Coroutine.StopAll(mb);
                        if (mb.enabledState) { mb.enabledState = false; mb.Send("OnDisable"); }
                    }
                    foreach (var mb in mbs) if (mb.awoken) mb.Send("OnDestroy");
                    g.transform.parentT?.children.Remove(g.transform);
                    foreach (var x in all)
                    {
                        x.dead = true;
                        foreach (var c in x.components) c.dead = true;
                        objects.Remove(x);
                    }
                    foreach (var mb in mbs) behaviours.Remove(mb);
                    break;
                case Transform t:
                    Debug.LogError("Destroying the transform component is not allowed: " + t.name);
                    break;
                case Component c:
                    if (c is MonoBehaviour m)
                    {
                        Coroutine.StopAll(m);
                        if (m.enabledState) { m.enabledState = false; m.Send("OnDisable"); }
                        if (m.awoken) m.Send("OnDestroy");
                        behaviours.Remove(m);
                    }
                    c.dead = true;
                    c.go.components.Remove(c);
                    break;
                default:
                    o.dead = true;
                    break;
            }
        }
        static void Collect(GameObject g, List<GameObject> all)
        {
            all.Add(g);
            foreach (var c in g.rectTransform.children) Collect(c.go, all);
        }

        /// <summary>
        /// Any object is marked, whatever its parent, unlike Unity's DontDestroyOnLoad, which only
        /// works on root GameObjects and warns for others.
        /// </summary>
        internal static void KeepOnLoad(Object o)
        {
            var g = o as GameObject ?? (o as Component)?.gameObject;
            if (g != null) g.keep = true;
        }

        internal static void EndOfFrame()
        {
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in list) Destroy(o, true);
            }
        }

        internal static void Clear()
        {
            foreach (var r in Roots) Destroy(r, true);
            objects.Clear();
            behaviours.Clear();
            pendingDestroy.Clear();
            Coroutine.running.Clear();
        }
    }
}
