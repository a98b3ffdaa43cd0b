// Stand-in for UnityEngine's Input and KeyCode (engine not available here): keys pressed through
// EngineHost.PressKey; there is no mouse or touch here.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> queued = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        internal static void Press(KeyCode key)
        {
            queued.Add(key);
        }

        /// <summary>Keys held last frame come up; queued keys go down for this frame.</summary>
        internal static void BeginFrame()
        {
            held.Clear();
            down.Clear();
            down.UnionWith(queued);
            held.UnionWith(queued);
            queued.Clear();
        }

        internal static void ResetKeys()
        {
            queued.Clear();
            down.Clear();
            held.Clear();
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2,
    }
}
