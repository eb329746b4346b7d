// Stands in for Unity's Input. The host feeds it between frames: PressKey(key) makes the key down
// (GetKeyDown) for the next frame only; SetTouches(...) gives the touches of the next
// frame only. EngineLoop calls EndFrame() after each frame to clear both.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static Touch[] currentTouches = new Touch[0];

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static int touchCount { get { return currentTouches.Length; } }

        public static Touch GetTouch(int index)
        {
            return currentTouches[index];
        }

        public static Touch[] touches { get { return (Touch[])currentTouches.Clone(); } }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        public static void SetTouches(params Touch[] fingers)
        {
            currentTouches = (Touch[])fingers.Clone();
        }

        public static void ClearTouches()
        {
            currentTouches = new Touch[0];
        }

        public static void EndFrame()
        {
            keysDown.Clear();
            ClearTouches();
        }
    }
}
