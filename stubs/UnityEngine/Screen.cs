// Stand-in for UnityEngine.Screen and ScreenOrientation (Unity engine, not available here): a 1024x768 screen
// unless the host sets another size (SetSize); the orientation settings are only kept.
namespace UnityEngine
{
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class Screen
    {
        public static int width { get; private set; } = 1024;
        public static int height { get; private set; } = 768;

        public static void SetSize(int width, int height) { Screen.width = width; Screen.height = height; }

        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;
        public static bool autorotateToPortrait { get; set; } = true;
        public static bool autorotateToPortraitUpsideDown { get; set; } = true;

        internal static void Reset()
        {
            SetSize(1024, 768);
            orientation = ScreenOrientation.LandscapeLeft;
            autorotateToLandscapeLeft = autorotateToLandscapeRight = autorotateToPortrait = autorotateToPortraitUpsideDown = true;
        }
    }
}
