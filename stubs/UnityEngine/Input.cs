// Stand-in for Unity's UnityEngine.Input, KeyCode and Cursor: holds what the player pressed, for one frame (not the real engine).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Tab = 9, Return = 13,
        KeypadEnter = 271, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304, Mouse0 = 323,
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => throw new System.ArgumentException("Index out of bounds.");
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        // Pressed now: down and held during the next frame, released (GetKeyUp) the frame after.
        internal static void PressForOneFrame(KeyCode key) { down.Add(key); held.Add(key); }
        internal static void EndFrame()
        {
            up.Clear();
            up.UnionWith(held);
            // Unlike Unity, where GetKey stays true until release, every key is released after one
            // frame.
            held.Clear();
            down.Clear();
        }
        internal static void Clear() { down.Clear(); held.Clear(); up.Clear(); mousePosition = Vector3.zero; }
    }

    public static class Cursor
    {
        /// <summary>
        /// Only stores the flag; Unity would also show or hide the cursor.
        /// </summary>
        public static bool visible { get; set; } = true;
    }
}
