// Stand-in for Unity's UnityEngine.GameObject (not the real engine).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly RectTransform rectTransform;
        internal bool template, building, keep;
        bool activeFlag = true;

        public GameObject(string name)
        {
            this.name = name;
            template = World.templateMode;
            // Every object gets a RectTransform here, while Unity gives a plain Transform to
            // objects not made as UI.
            rectTransform = new RectTransform { go = this };
            components.Add(rectTransform);
            if (!template) World.objects.Add(this);
        }

        public Transform transform => rectTransform;
        public GameObject gameObject => this;
        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => activeFlag && (rectTransform.parentT == null || rectTransform.parentT.go.activeInHierarchy);
        internal bool Live => !template && !building && !dead;

        internal void SetActiveFlag(bool value) => activeFlag = value;
        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            activeFlag = value;
            World.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return rectTransform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            World.FillEmptyLists(c);
            components.Add(c);
            if (c is MonoBehaviour mb) mb.Sync();
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.dead && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.dead).OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, bool inactive, List<T> list)
        {
            if (!inactive && !g.activeInHierarchy) return;
            list.AddRange(g.GetComponents<T>());
            foreach (var c in g.rectTransform.children) Collect(c.go, inactive, list);
        }

        public static GameObject Find(string name) => World.Find(name);
    }
}
