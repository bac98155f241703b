// A stand-in for the Unity engine: the pointer and its left button, set by the host.
namespace UnityEngine
{
    public static class Input
    {
        // In screen pixels.
        public static Vector3 mousePosition;
        // (host) whether the left button is down.
        public static bool mouseButton;
        internal static bool lastMouseButton;

        public static bool GetMouseButtonDown(int button) => mouseButton && !lastMouseButton;

        public static bool GetMouseButtonUp(int button) => !mouseButton && lastMouseButton;
    }
}
