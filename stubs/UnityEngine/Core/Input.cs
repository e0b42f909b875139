// Stand-in for the Unity engine (not Unity's code): Input (mouse set by the host) and Screen.
namespace UnityEngine
{
    /// <summary>Mouse state set by the host (UnityHost.MousePosition, UnityHost.SetMouseButton). Down/Up hold for the frame after the change.</summary>
    public static class Input
    {
        static readonly bool[] held = new bool[3];
        static readonly bool[] pressed = new bool[3];
        static readonly bool[] released = new bool[3];

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButton(int button)
        {
            return held[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return pressed[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return released[button];
        }

        internal static void SetMouseButton(int button, bool down)
        {
            if (held[button] == down)
            {
                return;
            }
            held[button] = down;
            if (down)
            {
                pressed[button] = true;
            }
            else
            {
                released[button] = true;
            }
        }

        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++)
            {
                pressed[i] = false;
                released[i] = false;
            }
        }

        internal static void Reset()
        {
            for (int i = 0; i < 3; i++)
            {
                held[i] = false;
                pressed[i] = false;
                released[i] = false;
            }
            mousePosition = new Vector3(0f, 0f, 0f);
        }
    }

    /// <summary>Screen size in pixels (default 1920x1080, set by UnityHost.SetScreen).</summary>
    public static class Screen
    {
        public static int width { get; internal set; } = 1920;

        public static int height { get; internal set; } = 1080;
    }
}
