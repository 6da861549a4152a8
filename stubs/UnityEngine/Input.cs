// Stand-in for the Unity engine: Input as on a device, fed by the host through the setters below.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Escape = 27,
        RightArrow = 275, LeftArrow = 276
    }

    public static class Input
    {
        static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        /// <summary>Pixels, origin at the bottom left.</summary>
        public static Vector3 mousePosition { get; private set; }
        public static string inputString { get; private set; } = "";
        /// <summary>No touch screen here: the pointer is the mouse.</summary>
        public static int touchCount => 0;
        public static Touch[] touches => new Touch[0];

        public static bool GetMouseButton(int button) => held[button];
        /// <summary>True during the first frame the button is held.</summary>
        public static bool GetMouseButtonDown(int button) => down[button];
        /// <summary>True during the first frame the button is released.</summary>
        public static bool GetMouseButtonUp(int button) => up[button];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        // Set by the host.
        public static void SetMousePosition(float x, float y) { mousePosition = new Vector3(x, y, 0); }

        public static void SetMouseButton(int button, bool held)
        {
            if (held && !Input.held[button]) down[button] = true;
            if (!held && Input.held[button]) up[button] = true;
            Input.held[button] = held;
        }

        /// <summary>GetKeyDown(key) is true during the next frame.</summary>
        public static void PressKey(KeyCode key) { if (key != KeyCode.None) keysDown.Add(key); }

        /// <summary>inputString holds the text during the next frame.</summary>
        public static void TypeText(string text) { inputString += text; }

        internal static void EndFrame()
        {
            Array.Clear(down);
            Array.Clear(up);
            keysDown.Clear();
            inputString = "";
        }
    }
}
