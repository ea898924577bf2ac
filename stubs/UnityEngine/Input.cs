// Stand-in for the Unity engine: Input (the mouse), set by the host for the next frame. Renders nothing; runs scripts frame by frame.
namespace UnityEngine
{
    public class Input
    {
        static Vector3 nextPosition;
        static bool nextPressed;
        static bool pressed;
        static bool down;
        static bool up;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && up;
        }

        public static void SetMouse(Vector3 screenPosition, bool pressed)
        {
            nextPosition = screenPosition;
            nextPressed = pressed;
        }

        internal static void NextFrame()
        {
            down = nextPressed && !pressed;
            up = !nextPressed && pressed;
            pressed = nextPressed;
            mousePosition = nextPosition;
        }

        internal static void Reset()
        {
            nextPosition = Vector3.zero;
            nextPressed = pressed = down = up = false;
            mousePosition = Vector3.zero;
        }
    }
}
