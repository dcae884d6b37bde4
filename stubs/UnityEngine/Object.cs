// Stand-in for Unity's UnityEngine.Object (not the real engine).
namespace UnityEngine
{
    public class Object
    {
        internal bool dead, pendingDestroy;
        string objName;
        /// <summary>
        /// Unlike Unity, which throws when the name of a destroyed object is read, this stub still
        /// returns it.
        /// </summary>
        public virtual string name { get => objName; set => objName = value; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.dead;
        public static bool operator ==(Object a, Object b)
        {
            bool la = a, lb = b;
            return !la || !lb ? la == lb : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object x ? this == x : o == null && !this;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object o) => World.Destroy(o, false);
        public static void DontDestroyOnLoad(Object o) => World.KeepOnLoad(o);
        public static T Instantiate<T>(T original) where T : Object => Cloner.Instantiate(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Instantiate(original, parent);
    }
}
