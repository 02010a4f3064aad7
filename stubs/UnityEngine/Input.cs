// Stand-in for the Unity engine: keyboard, mouse, axes and touches, in a state the host sets.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Input
    {
        internal class Buttons<T>
        {
            internal readonly HashSet<T> holds = new HashSet<T>(), presses = new HashSet<T>();
            internal HashSet<T> now = new HashSet<T>(), down = new HashSet<T>(), up = new HashSet<T>();

            internal void Step()
            {
                var next = new HashSet<T>(holds);
                next.UnionWith(presses);
                down = new HashSet<T>(presses);
                foreach (var k in next) if (!now.Contains(k)) down.Add(k);
                up = new HashSet<T>(now);
                up.ExceptWith(next);
                now = next;
                presses.Clear();
            }
            internal void Reset()
            {
                holds.Clear(); presses.Clear(); now.Clear(); down.Clear(); up.Clear();
            }
        }

        internal static readonly Buttons<KeyCode> keys = new Buttons<KeyCode>();
        internal static readonly Buttons<int> buttons = new Buttons<int>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static Vector3 mouse;

        internal static void Step() { keys.Step(); buttons.Step(); }
        internal static void Reset() { keys.Reset(); buttons.Reset(); axes.Clear(); mouse = Vector3.zero; }

        public static bool GetKey(KeyCode key) => keys.now.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keys.up.Contains(key);
        /// <summary>
        /// Gives 0 for an axis name that was never set, where Unity throws an ArgumentException for
        /// an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
        public static bool GetMouseButton(int button) => buttons.now.Contains(button);
        public static bool GetMouseButtonDown(int button) => buttons.down.Contains(button);
        public static bool GetMouseButtonUp(int button) => buttons.up.Contains(button);
        public static Vector3 mousePosition => mouse;
        public static bool anyKeyDown => keys.down.Count > 0 || buttons.down.Count > 0;
        public static bool anyKey => keys.now.Count > 0 || buttons.now.Count > 0;
        /// <summary>
        /// Always 0 here, with an empty touches array, unlike Unity, which reports the touches
        /// currently on the device.
        /// </summary>
        public static int touchCount => 0;
        public static Touch[] touches => new Touch[0];
        public static Touch GetTouch(int index) => default;
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int fingerId { get; set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl,
        Mouse0 = 323, Mouse1, Mouse2,
        Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2
    }
}
