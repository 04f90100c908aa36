// Stand-in for UnityEngine.Debug (log lines written to Console.Out, which tests can silence with
// Debug.WriteToConsole, and raised on Application.logMessageReceived), LogType and UnityException.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }

    public static class Debug
    {
        // False: nothing is written to the console (messages are still raised as events).
        public static bool WriteToConsole = true;

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }

        public static void LogException(Exception exception) { LogException(exception, null); }

        /// <summary>
        /// The context argument is ignored here; in Unity it only links the message to that object
        /// in the Editor.
        /// </summary>
        public static void LogException(Exception exception, Object context)
        {
            string condition = exception.GetType().Name + ": " + exception.Message;
            Emit(LogType.Exception, condition, exception.StackTrace ?? "");
        }

        static void Write(LogType type, object message)
        {
            // Log, warning and error messages reach Application.logMessageReceived with an empty
            // stack trace here, where Unity normally passes the caller's stack trace.
            Emit(type, message == null ? "Null" : message.ToString(), "");
        }

        static void Emit(LogType type, string condition, string stackTrace)
        {
            if (WriteToConsole)
            {
                string prefix = type == LogType.Log ? "" : type + ": ";
                Console.Out.WriteLine(prefix + condition);
                if (type == LogType.Exception && stackTrace.Length > 0) Console.Out.WriteLine(stackTrace);
            }
            Application.RaiseLog(condition, stackTrace, type);
        }
    }
}
