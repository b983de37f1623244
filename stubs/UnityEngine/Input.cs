// Stand-in for UnityEngine.Input and KeyCode: keys and the mouse as set by the player loop's commands, for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();   // down this frame
        internal static bool s_MouseDown, s_MouseHeld, s_MouseUp;
        internal static Vector3 s_MousePosition;

        // A `key` command holds its key down for one frame: GetKey and GetKeyDown both see it.
        public static bool GetKey(KeyCode key)
        {
            return s_Keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Keys.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && s_MouseHeld;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_MouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && s_MouseUp;
        }

        // In screen pixels; it stays where the last drag left it.
        public static Vector3 mousePosition
        {
            get { return s_MousePosition; }
        }

        internal static void NextFrame()
        {
            s_Keys.Clear();
            s_MouseDown = s_MouseHeld = s_MouseUp = false;
        }

        internal static void Reset()
        {
            NextFrame();
            s_MousePosition = new Vector3(0f, 0f, 0f);
        }
    }
}
