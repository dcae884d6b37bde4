// Stand-in for Unity's player (the host program): creates the start object, runs frames, feeds input
// from standard input and prints the screen as text. Not the real engine.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Engine.Reset();
        Type start = Type.GetType("AppStart, Amblyopia", true);
        // Unlike Unity's player, which builds its objects from the first scene of the build, this
        // host adds the start component by reflection and sets its Account and Password fields
        // from the first two command-line arguments, or to empty strings when they are missing.
        Component app = new GameObject("Start").AddComponent(start);
        start.GetField("Account").SetValue(app, args.Length > 0 ? args[0] : "");
        start.GetField("Password").SetValue(app, args.Length > 1 ? args[1] : "");
        Engine.RunUntilIdle();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            List<string> words = Split(line);
            if (words.Count == 0) continue;
            string cmd = words[0];
            string rest = line.Trim().Substring(cmd.Length).Trim().Trim('"');
            if (cmd == "quit") break;
            try
            {
                Run(cmd, words, rest);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            Engine.RunUntilIdle();
        }
        Engine.Quit();
    }

    static void Run(string cmd, List<string> words, string rest)
    {
        switch (cmd)
        {
            case "click": Engine.Click(Target(rest)); break;
            case "type": Engine.Type(Target(words[1]), words.Count > 2 ? words[2] : ""); break;
            case "select": Engine.Select(Target(words[1]), int.Parse(words[2])); break;
            case "key": foreach (string key in rest.Split('+')) Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), key.Trim(), true)); break;
            case "wait": Engine.RunSeconds(float.Parse(rest)); break;
            case "show": Console.Write(Engine.Show(rest.Length == 0 ? null : Target(rest))); break;
            default: Console.WriteLine("unknown command: " + cmd); break;
        }
    }

    static GameObject Target(string path)
    {
        GameObject go = Engine.Find(path);
        if (go == null) throw new ArgumentException("no active object at " + path);
        return go;
    }

    // Words split at spaces; "double quotes" keep a path or text with spaces together.
    static List<string> Split(string line)
    {
        var words = new List<string>();
        int i = 0;
        while (i < line.Length)
        {
            if (line[i] == ' ') { i++; continue; }
            int end;
            if (line[i] == '"')
            {
                end = line.IndexOf('"', i + 1);
                if (end < 0) end = line.Length;
                words.Add(line.Substring(i + 1, end - i - 1));
                i = end + 1;
                continue;
            }
            end = line.IndexOf(' ', i);
            if (end < 0) end = line.Length;
            words.Add(line.Substring(i, end - i));
            i = end;
        }
        return words;
    }
}
