// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode (Unity input, not available here): the host
// sets keys, the mouse, touches and the tilt (SetKey, SetMouse, SetTouches, SetAcceleration); each Host.Step
// takes them as that frame's input with the down/up edges. Touches set once carry on: Began/Moved become
// Stationary the next frame, Ended/Canceled go away.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        int _fingerId;
        Vector2 _position, _deltaPosition;
        TouchPhase _phase;

        public Touch(int fingerId, Vector2 position, Vector2 deltaPosition, TouchPhase phase)
        {
            _fingerId = fingerId;
            _position = position;
            _deltaPosition = deltaPosition;
            _phase = phase;
        }

        /// <summary>
        /// These properties are read-only here, unlike Unity's Touch, whose properties also have
        /// setters.
        /// </summary>
        public int fingerId { get { return _fingerId; } }
        public Vector2 position { get { return _position; } }
        public Vector2 deltaPosition { get { return _deltaPosition; } }
        public TouchPhase phase { get { return _phase; } }
    }

    public static class Input
    {
        // Host side: what the player does now.
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
        static bool mouseHeld, mousePressed;
        static Touch[] pendingTouches;
        // This frame's view.
        static readonly HashSet<KeyCode> frameHeld = new HashSet<KeyCode>(), frameDown = new HashSet<KeyCode>(), frameUp = new HashSet<KeyCode>();
        static bool frameMouse, frameMouseDown;
        static Touch[] frameTouches = new Touch[0];

        public static void SetKey(KeyCode key, bool down)
        {
            if (down) { if (held.Add(key)) pressed.Add(key); }
            else if (held.Remove(key)) released.Add(key);
        }

        public static void SetMouse(Vector3 position, bool down)
        {
            mousePosition = position;
            if (down && !mouseHeld) mousePressed = true;
            mouseHeld = down;
        }

        public static void SetTouches(params Touch[] touches) { pendingTouches = touches ?? new Touch[0]; }

        public static void SetAcceleration(Vector3 acceleration) { Input.acceleration = acceleration; }

        internal static void BeginFrame()
        {
            frameDown.Clear(); frameDown.UnionWith(pressed); pressed.Clear();
            frameUp.Clear(); frameUp.UnionWith(released); released.Clear();
            frameHeld.Clear(); frameHeld.UnionWith(held);
            frameMouseDown = mousePressed; frameMouse = mouseHeld;
            mousePressed = false;
            if (pendingTouches != null) { frameTouches = pendingTouches; pendingTouches = null; }
            else
            {
                var next = new List<Touch>();
                foreach (Touch t in frameTouches)
                {
                    if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
                    next.Add(new Touch(t.fingerId, t.position, Vector2.zero, TouchPhase.Stationary));
                }
                frameTouches = next.ToArray();
            }
        }

        internal static void Reset()
        {
            held.Clear(); pressed.Clear(); released.Clear();
            frameHeld.Clear(); frameDown.Clear(); frameUp.Clear();
            mouseHeld = mousePressed = frameMouse = frameMouseDown = false;
            mousePosition = Vector3.zero;
            pendingTouches = null;
            frameTouches = new Touch[0];
            acceleration = new Vector3(0f, 0f, -1f);
        }

        // Game side.
        public static bool GetKey(KeyCode key) { return frameHeld.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return frameDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return frameUp.Contains(key); }

        // Only the left button (0) exists.
        public static bool GetMouseButton(int button) { return button == 0 && frameMouse; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && frameMouseDown; }
        public static Vector3 mousePosition { get; private set; }

        public static Touch[] touches { get { return (Touch[])frameTouches.Clone(); } }
        public static int touchCount { get { return frameTouches.Length; } }
        public static Touch GetTouch(int index) { return frameTouches[index]; }

        // A device lying flat reports (0, 0, -1).
        public static Vector3 acceleration { get; private set; } = new Vector3(0f, 0f, -1f);
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270,
        KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }
}
