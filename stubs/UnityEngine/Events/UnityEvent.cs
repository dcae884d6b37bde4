// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent) (not the real engine).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> calls = new List<Delegate>();
        public void RemoveAllListeners() { calls.Clear(); }
        protected void Call(Action<Delegate> invoke) { foreach (var d in calls.ToArray()) invoke(d); }
    }

    /// <summary>
    /// Unlike Unity's UnityEvent, this stub has no RemoveListener or persistent listeners.
    /// </summary>
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { Call(d => ((UnityAction)d)()); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { Call(d => ((UnityAction<T0>)d)(arg0)); }
    }
}
