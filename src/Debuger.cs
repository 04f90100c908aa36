/*
 * The project's one log wrapper: Log, LogWarning and LogError pass to the engine's Debug log while
 * enableLog is on; Startup turns it off.
 */
using UnityEngine;

namespace Altelix.Debuger
{
    public static class Debuger
    {
        public static bool enableLog = true;

        public static void Log(object message)
        {
            if (enableLog)
            {
                Debug.Log(message);
            }
        }

        public static void LogWarning(object message)
        {
            if (enableLog)
            {
                Debug.LogWarning(message);
            }
        }

        public static void LogError(object message)
        {
            if (enableLog)
            {
                Debug.LogError(message);
            }
        }
    }
}
