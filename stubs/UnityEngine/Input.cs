// Stand-in for the game engine (UnityEngine), not the engine itself: input that the host sets
// before each frame. As the engine does by default, the first touch also acts as mouse button 0.

namespace UnityEngine
{
    public enum KeyCode
    {
        Mouse0
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static bool held, wasHeld, keyDown;
        static Touch[] touches = new Touch[0];

        public static Vector3 mousePosition { get; private set; }

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool anyKeyDown
        {
            get { return keyDown || (held && !wasHeld); }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return held && !wasHeld;
        }

        public static bool GetKey(KeyCode key)
        {
            return held;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !held && wasHeld;
        }

        /// <summary>For the host: the next frame's mouse, key press and touches. Without a call
        /// the mouse stays where and as it was.</summary>
        public static void Set(Vector3 mouse, bool mouseHeld, bool keyPressed = false, params Touch[] fingers)
        {
            if (fingers.Length > 0)
            {
                mouse = fingers[0].position;
                mouseHeld = fingers[0].phase != TouchPhase.Ended;
            }
            mousePosition = mouse;
            held = mouseHeld;
            keyDown = keyPressed;
            touches = fingers;
        }

        internal static void EndFrame()
        {
            wasHeld = held;
            keyDown = false;
            touches = new Touch[0];
        }
    }
}
