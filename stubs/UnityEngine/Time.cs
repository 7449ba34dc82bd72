// Stands in for Unity's engine: Time, and Input as the host sets it through Engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Scaled seconds since the start, at the beginning of this frame.</summary>
        public static float time { get { return (float)Loop.time; } }
        /// <summary>Frame time times timeScale; fixedDeltaTime inside FixedUpdate.</summary>
        public static float deltaTime { get { return Loop.inFixed ? Loop.fixedDelta : Loop.frameDelta; } }
        public static float fixedDeltaTime { get { return Loop.fixedDelta; } set { Loop.fixedDelta = value; } }
        public static float timeScale { get { return Loop.timeScale; } set { Loop.timeScale = value; } }
        public static float unscaledDeltaTime { get { return Loop.frameCount == 0 ? 0f : Engine.FrameTime; } }
        public static float realtimeSinceStartup { get { return (float)Loop.unscaledTime; } }
        public static int frameCount { get { return Loop.frameCount; } }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Delete = 127,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Menu = 319, Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static bool mouseHeld;

        public static Vector3 acceleration { get; internal set; }
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>A key the host pressed is down for the one frame after it.</summary>
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }

        internal static void Mouse(float x, float y, bool down)
        {
            mousePosition = new Vector3(x, y, 0);
            mouseHeld = down;
        }
        internal static void EndFrame() { keys.Clear(); }
        internal static void Reset() { EndFrame(); mouseHeld = false; acceleration = mousePosition = Vector3.zero; }
    }
}
