// Stand-in for UnityEngine.Input, KeyCode, Touch and TouchPhase: headless input. A key pressed through
// StandIn.PressKey is down (and held) during the next frame and up in the frame after; a tap through
// StandIn.Tap is a touch that begins in the next frame and ends in the frame after; there is no mouse
// button.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Comma = 44,
        Minus = 45,
        Period = 46,
        Slash = 47,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        LeftBracket = 91,
        Backslash = 92,
        RightBracket = 93,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282,
        F2 = 283,
        F3 = 284,
        F4 = 285,
        F5 = 286,
        F6 = 287,
        F7 = 288,
        F8 = 289,
        F9 = 290,
        F10 = 291,
        F11 = 292,
        F12 = 293,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    /// <summary>
    /// One finger on the screen.
    /// </summary>
    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public float deltaTime { get; set; }

        public int tapCount { get; set; }

        public TouchPhase phase { get; set; }

        public float pressure { get; set; }

        public float maximumPossiblePressure { get; set; }
    }

    /// <summary>
    /// Keyboard and touch state per frame; no mouse buttons.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        private static readonly List<Vector2> taps = new List<Vector2>();
        private static readonly List<Touch> touches = new List<Touch>();

        /// <summary>
        /// Stored only: NextFrame gives every tap its own touch even when this is false. Unity
        /// reports a single touch then.
        /// </summary>
        public static bool multiTouchEnabled { get; set; } = true;

        /// <summary>
        /// Always false in this stub. Unity reports whether the device measures touch pressure.
        /// </summary>
        public static bool touchPressureSupported
        {
            get { return false; }
        }

        public static int touchCount
        {
            get { return touches.Count; }
        }

        /// <summary>
        /// Always the origin in this stub. Unity gives the pointer's current position in pixels.
        /// </summary>
        public static Vector3 mousePosition
        {
            get { return new Vector3(0f, 0f, 0f); }
        }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touches.Count)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return touches[index];
        }

        /// <summary>
        /// Reads the same set as GetKeyDown, so it is true only in the one frame a stub press
        /// lasts. Unity keeps GetKey true for as long as the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        /// <summary>
        /// The button is ignored, and this and the two calls below always give false, since the
        /// stub has no mouse.
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            return false;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return false;
        }

        internal static void Press(KeyCode key)
        {
            pressed.Add(key);
        }

        internal static void Tap(Vector2 position)
        {
            taps.Add(position);
        }

        /// <summary>
        /// Keys down last frame go up; keys pressed since go down. Touches that began last frame end;
        /// taps made since begin, one finger each.
        /// </summary>
        internal static void NextFrame()
        {
            up.Clear();
            up.UnionWith(down);
            down.Clear();
            down.UnionWith(pressed);
            up.ExceptWith(down);
            pressed.Clear();

            List<Touch> ended = touches.FindAll(t => t.phase == TouchPhase.Began);
            touches.Clear();
            foreach (Touch touch in ended)
            {
                touches.Add(new Touch { fingerId = touch.fingerId, position = touch.position, tapCount = 1, phase = TouchPhase.Ended });
            }
            foreach (Vector2 position in taps)
            {
                touches.Add(new Touch { fingerId = touches.Count, position = position, tapCount = 1, phase = TouchPhase.Began });
            }
            taps.Clear();
        }

        internal static void Reset()
        {
            pressed.Clear();
            down.Clear();
            up.Clear();
            taps.Clear();
            touches.Clear();
            multiTouchEnabled = true;
        }
    }
}
