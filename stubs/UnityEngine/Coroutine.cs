// Stand-in for Unity's UnityEngine.Coroutine and yield instructions (not the real engine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();
        readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitFor;
        int waitFrame;
        float resumeAt;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
            running.Add(this);
            Advance();
        }

        void Advance()
        {
            while (!done && stack.Count > 0)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); break; }
                if (!more) { stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { stack.Push(nested); continue; }
                waitFor = top.Current;
                waitFrame = Time.frameCount;
                if (waitFor is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                return;
            }
            Stop();
        }

        bool Ready(bool endOfFrame) => waitFor is WaitForEndOfFrame ? endOfFrame && Time.frameCount >= waitFrame : !endOfFrame && Time.frameCount > waitFrame && waitFor switch
        {
            WaitForSeconds _ => Time.time >= resumeAt - 1e-4f,
            Coroutine c => c.done,
            AsyncOperation a => a.isDone,
            WWW w => w.isDone,
            _ => true,
        };

        internal void Stop() { done = true; running.Remove(this); }

        internal static void Tick(bool endOfFrame)
        {
            foreach (var c in running.ToArray())
                if (!c.done && c.Ready(endOfFrame)) c.Advance();
        }
        internal static void Stop(MonoBehaviour owner, IEnumerator routine) => running.Find(c => ReferenceEquals(c.owner, owner) && c.routine == routine)?.Stop();
        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var c in running.ToArray()) if (ReferenceEquals(c.owner, owner)) c.Stop();
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// The stub has only isDone, while Unity's AsyncOperation also offers progress, priority,
        /// allowSceneActivation and a completed event.
        /// </summary>
        public bool isDone { get; internal set; }
    }
}
