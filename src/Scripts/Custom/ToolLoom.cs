using System;
using System.Threading;

namespace Custom
{
    /// <summary>
    /// Runs work on the main thread in its next frame, through the main thread's SynchronizationContext.
    /// Initialize must first run on the main thread; a later call without a context there captures it then.
    /// </summary>
    public static class ToolLoom
    {
        private static SynchronizationContext mainContext;

        public static void Initialize()
        {
            mainContext = SynchronizationContext.Current;
        }

        public static void QueueOnMainThread(Action action)
        {
            if (mainContext == null)
            {
                Initialize();
            }
            mainContext.Post(_ => action(), null);
        }
    }
}
