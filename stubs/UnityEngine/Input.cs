// Stand-in for the Unity engine (not Unity's code): input that the host sets for each frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None, A, C, D, E, S, W, F3, Space, Escape, LeftControl, LeftShift, UpArrow, DownArrow, LeftArrow, RightArrow }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();
        static bool mouse, lastMouse;
        public static float mouseX, mouseY;
        public static List<Touch> touches = new List<Touch>();

        public static void Hold(KeyCode key) => held.Add(key);
        public static void Release(KeyCode key) => held.Remove(key);
        public static void SetMouseButton(bool down) => mouse = down;

        internal static void Clear()
        {
            held.Clear(); last.Clear(); touches.Clear();
            mouse = lastMouse = false;
            mouseX = mouseY = 0;
        }

        internal static void EndFrame()
        {
            last = new HashSet<KeyCode>(held);
            lastMouse = mouse;
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !last.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && last.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && mouse && !lastMouse;
        public static bool GetMouseButtonUp(int button) => button == 0 && !mouse && lastMouse;

        public static float GetAxis(string axisName) => axisName == "Mouse X" ? mouseX : axisName == "Mouse Y" ? mouseY : 0;

        public static float GetAxisRaw(string axisName)
        {
            if (axisName == "Horizontal") return Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow);
            if (axisName == "Vertical") return Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);
            return 0;
        }

        static float Axis(KeyCode a, KeyCode b) => GetKey(a) || GetKey(b) ? 1 : 0;

        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
    }
}
