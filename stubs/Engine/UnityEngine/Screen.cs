// Stand-in for UnityEngine.Screen and Resolution: the game window is 1280x738 until SetResolution
// changes it; the display behind it reports 1920x1080 at 60 Hz.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;

        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class Screen
    {
        static int s_Width = 1280;
        static int s_Height = 738;
        static bool s_FullScreen;

        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
        public static bool fullScreen { get { return s_FullScreen; } set { s_FullScreen = value; } }
        public static int sleepTimeout { get; set; }

        public static Resolution currentResolution
        {
            get { return new Resolution { width = 1920, height = 1080, refreshRate = 60 }; }
        }

        // Back to the 1280x738 window (PlayerLoop.Reset).
        internal static void Reset()
        {
            s_Width = 1280;
            s_Height = 738;
            s_FullScreen = false;
        }

        public static void SetResolution(int width, int height, bool fullscreen) { SetResolution(width, height, fullscreen, 0); }

        /// <summary>
        /// Ignores preferredRefreshRate and resizes at once; Unity uses the rate and applies the
        /// new size only at the end of the frame.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            if (width <= 0 || height <= 0) return;
            s_Width = width;
            s_Height = height;
            s_FullScreen = fullscreen;
        }
    }
}
