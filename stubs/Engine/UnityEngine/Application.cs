// Stand-in for UnityEngine.Application: the run's folders (dataPath is the program's folder,
// StreamingAssets and Persistent inside it), the platform (the host may set it), Quit (ends the
// player loop after OnApplicationQuit), OpenURL (records the address, opens nothing) and the log
// event; also SleepTimeout (values for Screen.sleepTimeout).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);

        public static event LogCallback logMessageReceived;

        [ThreadStatic] static bool s_InLogCallback;

        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
        }

        public static string streamingAssetsPath
        {
            get { return dataPath + "/StreamingAssets"; }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = dataPath + "/Persistent";
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        public static bool isPlaying { get { return true; } }

        public static int targetFrameRate { get; set; } = -1;

        public static string loadedLevelName
        {
            get { return SceneManagement.SceneManager.GetActiveScene().name; }
        }

        // The last address OpenURL was given (nothing is opened).
        public static string LastOpenedURL { get; internal set; }

        public static void OpenURL(string url) { LastOpenedURL = url; }

        public static void Quit() { PlayerLoop.RequestQuit(); }

        public static void CancelQuit() { PlayerLoop.CancelQuit(); }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler == null || s_InLogCallback) return;
            s_InLogCallback = true;
            try
            {
                handler(condition, stackTrace, type);
            }
            finally
            {
                s_InLogCallback = false;
            }
        }
    }

    // Values for Screen.sleepTimeout.
    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }
}
