// Stand-in for the Unity engine's Input: the mouse and the keys that the host feeds between frames.
// Down and Up hold only in the frame of the change.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// SetKey and SetMouseButton record edges that last until NextFrame clears them, and Reset also
    /// drops held keys.
    /// </summary>
    public enum KeyCode
    {
        LeftArrow,
        RightArrow,
        Space,
        LeftControl
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> Pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> Released = new HashSet<KeyCode>();
        private static bool _mouse;
        private static bool _mouseDown;
        private static bool _mouseUp;

        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButtonDown(int button)
        {
            // Only button 0 is tracked here, unlike Unity, which also reports the right and middle
            // buttons.
            return button == 0 && _mouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && _mouseUp;
        }

        public static bool GetKey(KeyCode key)
        {
            return Held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Pressed.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return Released.Contains(key);
        }

        public static void SetMouseButton(bool down)
        {
            if (down == _mouse) return;
            _mouse = down;
            if (down) _mouseDown = true;
            else _mouseUp = true;
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down == Held.Contains(key)) return;
            if (down)
            {
                Held.Add(key);
                Pressed.Add(key);
            }
            else
            {
                Held.Remove(key);
                Released.Add(key);
            }
        }

        internal static void NextFrame()
        {
            _mouseDown = false;
            _mouseUp = false;
            Pressed.Clear();
            Released.Clear();
        }

        internal static void Reset()
        {
            NextFrame();
            Held.Clear();
            _mouse = false;
        }
    }
}
