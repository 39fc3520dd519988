// Stand-in for UnityEngine's Screen and Handheld: a fixed 1280x720 screen on a device that cannot vibrate.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    public static class Handheld
    {
        public static void Vibrate() { }
    }
}
