// Stand-in for UnityEngine's Input, Touch and KeyCode: this host has no touch screen; a key is pressed only by the host's `key` command,
// the mouse's first button and position are what a test sets (mouseHeld, mousePosition), its press and release the frames that state changed.
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        A = 97,
        D = 100,
        I = 105,
        J = 106,
        O = 111,
        P = 112,
        S = 115,
        U = 117,
        W = 119,
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        public static int touchCount => 0;
        public static Touch[] touches => new Touch[0];
        public static Touch GetTouch(int index) => touches[index];
        // The key the host's `key K` command holds down for one frame (null: none).
        public static KeyCode? pressed;
        public static bool GetKey(KeyCode key) => pressed == key;
        public static bool GetKeyDown(KeyCode key) => pressed == key;
        public static bool GetKeyUp(KeyCode key) => false;
        public static float GetAxis(string axisName) => 0f;

        public static Vector3 mousePosition { get; set; }
        public static bool mouseHeld { get; set; }
        static bool heldLastFrame;
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseHeld && !heldLastFrame;
        public static bool GetMouseButtonUp(int button) => button == 0 && !mouseHeld && heldLastFrame;

        // Run by the frame loop at a frame's end.
        internal static void EndFrame() { heldLastFrame = mouseHeld; }
    }
}
