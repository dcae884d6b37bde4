// Stand-in for Unity's Object.Instantiate: copies a hierarchy and its serialized fields, references inside it pointing at the copies (not the real engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        /// <summary>
        /// This stub copies only a GameObject or a Component and throws on anything else, while
        /// Unity's Instantiate also clones other objects such as a ScriptableObject.
        /// </summary>
        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool wasTemplate = World.templateMode;
            World.templateMode = false;
            GameObject root;
            try
            {
                root = Copy(source, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, 0);
            }
            finally { World.templateMode = wasTemplate; }
            root.name = source.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent, false);
            foreach (var g in map.Values.OfType<GameObject>()) g.building = false;
            World.Refresh(root);
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<object, object> map)
        {
            var g = new GameObject(source.name) { building = true };
            g.SetActiveFlag(source.activeSelf);
            RectTransform s = source.rectTransform, t = g.rectTransform;
            t.localPos = s.localPos; t.localRot = s.localRot; t.scale = s.scale;
            t.anchorMin = s.anchorMin; t.anchorMax = s.anchorMax; t.pivot = s.pivot; t.anchoredPosition = s.anchoredPosition; t.sizeDelta = s.sizeDelta;
            map[source] = g;
            map[s] = t;
            foreach (var c in source.components.Where(c => !(c is Transform) && !c.dead))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = g;
                if (c is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in s.children.Where(c => !c.dead))
            {
                var cg = Copy(child.go, map);
                cg.rectTransform.parentT = t;
                t.children.Add(cg.rectTransform);
            }
            return g;
        }

        static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(MonoBehaviour), typeof(Behaviour), typeof(Component), typeof(Object), typeof(object) };

        // Unity's serializer: engine classes keep their whole state; project classes their public or [SerializeField] fields.
        static void CopyFields(object source, object target, Dictionary<object, object> map, int depth)
        {
            for (var type = source.GetType(); !engineBases.Contains(type); type = type.BaseType)
            {
                bool engine = type.Assembly == typeof(Object).Assembly;
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || !engine && (f.IsInitOnly || !f.IsPublic && !f.IsDefined(typeof(SerializeField)))) continue;
                    if (CopyValue(f.GetValue(source), map, depth, out var value)) f.SetValue(target, value);
                }
            }
        }

        static bool CopyValue(object value, Dictionary<object, object> map, int depth, out object result)
        {
            result = value;
            var type = value?.GetType();
            if (value == null || type.IsPrimitive || type.IsEnum || value is string) return true;
            if (value is Object o) { if (map.TryGetValue(o, out var mapped)) result = mapped; return true; }
            // Every UnityEvent becomes a new empty one in this stub, so its persistent listeners
            // are lost, while Unity copies them with the rest of the serialized data.
            if (value is UnityEventBase) { result = Activator.CreateInstance(type); return true; }
            if (depth > 10 || value is Delegate) return false;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    if (!CopyValue(array.GetValue(i), map, depth + 1, out var item)) return false;
                    copy.SetValue(item, i);
                }
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var element in (IList)value)
                {
                    if (!CopyValue(element, map, depth + 1, out var item)) return false;
                    copy.Add(item);
                }
                result = copy;
                return true;
            }
            // Any other struct is kept as a whole value here, private fields included, while Unity
            // copies a struct only if it is serializable, and then only its serialized fields.
            if (type.IsValueType) return true;
            if (type.Assembly == typeof(object).Assembly || !type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(Object).Assembly) return false;
            result = RuntimeHelpers.GetUninitializedObject(type);
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            ctor?.Invoke(result, null);
            CopyFields(value, result, map, depth + 1);
            return true;
        }
    }
}
