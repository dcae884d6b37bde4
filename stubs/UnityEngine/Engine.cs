// Stand-in for Unity's player loop: the driving API that the player stand-in and tests call (not the real engine).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    public static partial class Engine
    {
        sealed class MainThreadContext : SynchronizationContext
        {
            internal readonly ConcurrentQueue<(SendOrPostCallback, object)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();
            internal int threadId = -1;
            public override void Post(SendOrPostCallback d, object state) => queue.Enqueue((d, state));
            public override void Send(SendOrPostCallback d, object state)
            {
                if (Environment.CurrentManagedThreadId == threadId) { d(state); return; }
                using var done = new ManualResetEventSlim();
                Post(s => { try { d(s); } finally { done.Set(); } }, state);
                done.Wait();
            }
            public override SynchronizationContext CreateCopy() => this;
        }

        static readonly MainThreadContext context = new MainThreadContext();
        public static event Action<float> Frame;

        internal static void UseThisThread()
        {
            context.threadId = Environment.CurrentManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(context);
        }

        public static void Reset()
        {
            UseThisThread();
            World.Clear();
            Resources.cache.Clear();
            SceneManagement.SceneManager.Reset();
            Input.Clear();
            context.queue.Clear();
            Time.frameCount = 0;
            QuitRequested = false;
            ResetUI();
        }
        static partial void ResetUI();

        internal static IEnumerable<GameObject> Roots() => World.Roots;

        // Set by Application.Quit: the player ends after the command that asked for it.
        public static bool QuitRequested { get; internal set; }

        // What Unity does when the player quits: OnApplicationQuit to every live component.
        public static void Quit()
        {
            foreach (var mb in World.behaviours.ToArray()) mb.Send("OnApplicationQuit");
        }

        public static void Step()
        {
            UseThisThread();
            foreach (var mb in World.behaviours.ToArray())
                if (mb.enabledState && !mb.started) { mb.started = true; mb.Send("Start"); }
            // FixedUpdate runs exactly once per Step in this stub, while Unity runs it zero or
            // more times a frame, depending on the fixed timestep.
            Call("FixedUpdate");
            Call("Update");
            Coroutine.Tick(false);
            try { Frame?.Invoke(Time.deltaTime); }
            catch (Exception e) { Debug.LogException(e); }
            Call("LateUpdate");
            for (int n = context.queue.Count; n > 0 && context.queue.TryDequeue(out var work); n--)
            {
                try { work.Item1(work.Item2); }
                catch (Exception e) { Debug.LogException(e); }
            }
            Coroutine.Tick(true);
            SceneManagement.SceneManager.EndOfFrame();
            World.EndOfFrame();
            Input.EndFrame();
            Time.frameCount++;
        }

        static void Call(string message)
        {
            foreach (var mb in World.behaviours.ToArray())
                if (mb.enabledState && mb.started) mb.Send(message);
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++) Step();
        }

        public static void RunSeconds(float seconds) => RunFrames((int)Math.Ceiling(seconds / Time.FrameTime - 1e-3));

        public static int RunUntilIdle(int maxFrames = 300)
        {
            int frames = 0;
            do { Step(); frames++; } while (!context.queue.IsEmpty && frames < maxFrames);
            return frames;
        }

        public static GameObject Find(string path) => World.Find(path);
    }
}
