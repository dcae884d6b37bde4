// Stand-in for Unity's UnityEngine.Debug: each call prints one line to standard output and reaches Application.logMessageReceived (not the real engine).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's LogType, Assert is missing here, so Warning, Log and Exception have lower
    /// numbers.
    /// </summary>
    public enum LogType { Error, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message?.ToString() ?? "Null", "", "");
        public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString() ?? "Null", "", "Warning: ");
        public static void LogError(object message) => Write(LogType.Error, message?.ToString() ?? "Null", "", "Error: ");
        public static void LogException(Exception e) => Write(LogType.Exception, e.GetType().Name + ": " + e.Message, e.ToString(), "Exception: ");

        static void Write(LogType type, string condition, string stackTrace, string prefix)
        {
            Console.WriteLine(prefix + (type == LogType.Exception ? stackTrace : condition));
            Application.Logged(condition, stackTrace, type);
        }
    }
}
