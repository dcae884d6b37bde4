// Stand-in for Unity's UnityEngine.MonoBehaviour: messages by reflection, coroutines (not the real engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledState;

        internal void Sync()
        {
            if (go == null || !go.Live || dead) return;
            bool active = go.activeInHierarchy;
            if (active && !awoken)
            {
                awoken = true;
                World.behaviours.Add(this);
                Send("Awake");
            }
            if (!go.activeInHierarchy) { active = false; Coroutine.StopAll(this); }
            bool want = active && enabled;
            if (want == enabledState) return;
            enabledState = want;
            Send(want ? "OnEnable" : "OnDisable");
        }

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal void Send(string message)
        {
            var key = (GetType(), message);
            if (!messages.TryGetValue(key, out var m))
            {
                for (var t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[key] = m;
            }
            if (m == null) return;
            try
            {
                // A message that returns an IEnumerator, Awake included, is started as a coroutine
                // in this stub; Unity does not run Awake as a coroutine.
                if (m.Invoke(this, null) is IEnumerator e) StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (go == null || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return new Coroutine(this, routine);
        }
        public void StopCoroutine(Coroutine routine) => routine?.Stop();
        public void StopCoroutine(IEnumerator routine) => Coroutine.Stop(this, routine);
    }
}
