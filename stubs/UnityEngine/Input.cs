// Stands in for UnityEngine.Input: keys, Fire1, the mouse and touches as the host sets them for one frame.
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
        static readonly List<Touch> frameTouches = new List<Touch>();

        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount => frameTouches.Count;
        public static Touch[] touches => frameTouches.ToArray();
        public static Touch GetTouch(int index) => frameTouches[index];

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// Any button name but Fire1 is simply false here, where Unity throws for a name not set up
        /// in the Input Manager.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => buttonName == "Fire1" && clicked;
        public static bool GetMouseButtonDown(int button) => button == 0 && clicked;

        // Host: true during the next frame.
        public static void PressKey(KeyCode key) => keysDown.Add(key);

        public static void Click(Vector3 screenPosition)
        {
            mousePosition = screenPosition;
            clicked = true;
        }

        // Host: one touch during the next frame.
        public static void AddTouch(TouchPhase phase, Vector2 position) =>
            frameTouches.Add(new Touch { position = position, phase = phase });

        internal static void EndFrame()
        {
            keysDown.Clear();
            frameTouches.Clear();
            clicked = false;
        }
    }
}
