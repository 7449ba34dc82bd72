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
        public static float fixedDeltaTime { get { return Loop.fixedDelta; } }
        public static float timeScale { get { return Loop.timeScale; } set { Loop.timeScale = value; } }
        public static float unscaledDeltaTime { get { return Loop.frameCount == 0 ? 0f : Engine.FrameTime; } }
    }

    public enum KeyCode
    {
        Tab = 9, Escape = 27, Alpha1 = 49, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6,
        E = 101, F = 102, Q = 113, R = 114, T = 116, Home = 278, F1 = 282, F2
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
