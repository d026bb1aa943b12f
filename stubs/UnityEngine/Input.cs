// Stand-in for Unity's Input, Touch and TouchPhase (UnityEngine is not on this machine); the host sets the state.
namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static partial class Input
    {
        static Vector3 nextMouse;
        static bool nextHeld, held, down, up;
        static Touch[] nextTouches = new Touch[0];

        public static Vector3 mousePosition { get; private set; }
        public static Touch[] touches { get; private set; } = new Touch[0];
        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index) => touches[index];
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        // Stand-in's own: the state the next Step sees (Down/Up from the change since the last Step).
        public static void SetMouse(Vector3 position, bool held)
        {
            nextMouse = position;
            nextHeld = held;
        }

        // Stand-in's own: the touches from the next Step on, until set again.
        public static void SetTouches(params Touch[] touches) => nextTouches = touches ?? new Touch[0];

        internal static void Latch()
        {
            down = nextHeld && !held;
            up = !nextHeld && held;
            held = nextHeld;
            mousePosition = nextMouse;
            touches = nextTouches;
        }

        internal static void Clear()
        {
            nextMouse = Vector3.zero;
            mousePosition = Vector3.zero;
            nextHeld = held = down = up = false;
            nextTouches = touches = new Touch[0];
        }
    }
}
