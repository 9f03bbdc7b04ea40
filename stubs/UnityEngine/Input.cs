// Stands in for UnityEngine.Input: keys, Fire1 and the mouse as the host sets them for one frame; no touches (desktop).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None, A, P, S, Escape, LeftArrow, RightArrow }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool clicked;

        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount => 0;
        public static Touch[] touches => new Touch[0];
        public static Touch GetTouch(int index) => throw new System.ArgumentOutOfRangeException(nameof(index), "no touches on a desktop player");

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetButtonDown(string buttonName) => buttonName == "Fire1" && clicked;
        public static bool GetMouseButtonDown(int button) => button == 0 && clicked;

        // Host: true during the next frame.
        public static void PressKey(KeyCode key) => keysDown.Add(key);

        public static void Click(Vector3 screenPosition)
        {
            mousePosition = screenPosition;
            clicked = true;
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            clicked = false;
        }
    }
}
