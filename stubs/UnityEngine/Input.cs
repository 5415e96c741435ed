// Stand-in for Unity's engine (UnityEngine): the screen, the clock and this frame's input, which
// the host sets before each frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // Touch coordinates have a bottom-left origin.
    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static ScreenOrientation orientation;
    }

    // Each frame is a fixed 0.02 s step of game time, times timeScale.
    public static class Time
    {
        public static float time;
        public static float timeScale = 1;
        internal static float levelLoadTime;

        public static float deltaTime { get { return 0.02f * timeScale; } }

        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
    }

    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static readonly List<KeyCode> keys = new List<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

        public static bool GetKey(string name) { return keys.Any(k => string.Equals(k.ToString(), name, StringComparison.OrdinalIgnoreCase)); }

        // "Mouse X" and "Mouse Y" follow the first touch's movement this frame.
        public static float GetAxis(string axisName)
        {
            if (touches.Length == 0)
                return 0;
            return (axisName == "Mouse X" ? touches[0].deltaPosition.x : touches[0].deltaPosition.y) * 0.1f;
        }
    }
}
