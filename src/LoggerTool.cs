/*
 * Appends every Unity log message, with its time and type, to one file per day under the
 * persistent data path. Awake first closes any earlier writer and unsubscribes, so a second
 * LoggerTool replaces the first instead of logging twice. OnDestroy or a direct Close stops the
 * logging.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// On the Common object: writes the Unity log to PersistentData/Logs/&lt;date&gt;.log until Close.
/// </summary>
public class LoggerTool : MonoBehaviour
{
    private static StreamWriter writer;

    void Awake()
    {
        Close();
        string folder = Path.Combine(Application.persistentDataPath, "Logs");
        Directory.CreateDirectory(folder);
        // Append keeps earlier runs from the same day, and FileShare.ReadWrite lets the file be
        // opened elsewhere while it is being written.
        FileStream stream = new FileStream(Path.Combine(folder, DateTime.Now.ToString("yyyy-MM-dd") + ".log"), FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
        // AutoFlush writes each line at once, so lines written before an exit without Close are
        // already in the file.
        writer = new StreamWriter(stream) { AutoFlush = true };
        Application.logMessageReceived += OnLog;
    }

    private static void OnLog(string condition, string stackTrace, LogType type)
    {
        // Only the message is written, not the stack trace. After Close, writer is null and
        // messages are dropped.
        writer?.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " [" + type + "] " + condition);
    }

    public static void Close()
    {
        Application.logMessageReceived -= OnLog;
        writer?.Close();
        writer = null;
    }

    void OnDestroy()
    {
        Close();
    }
}
