// Stand-in for UnityEngine's Debug (engine not available here): log lines go to standard output,
// warnings prefixed "[warn] ", errors and exceptions "[error] "; Break does nothing.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception,
    }

    public static class Debug
    {
        /// <summary>Stand-in only: called with every line logged (after it is written).</summary>
        public static Action<LogType, string> Logged;

        private static void Write(LogType type, string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            System.Console.Out.WriteLine(prefix + text);
            if (Logged != null)
            {
                Logged(type, text);
            }
        }

        public static void Log(object message)
        {
            Write(LogType.Log, "", message);
        }

        public static void Log(object message, Object context)
        {
            Write(LogType.Log, "", message);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, "[warn] ", message);
        }

        public static void LogWarning(object message, Object context)
        {
            Write(LogType.Warning, "[warn] ", message);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, "[error] ", message);
        }

        public static void LogError(object message, Object context)
        {
            Write(LogType.Error, "[error] ", message);
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, "[error] ", exception);
        }

        public static void Break()
        {
        }
    }
}
