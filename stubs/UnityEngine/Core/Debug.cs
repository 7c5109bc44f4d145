// Stand-in for the Unity engine (UnityEngine): Debug and LogType, writing to the console, written for this project.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    // Each line goes to the console and to Application.logMessageReceived.
    public static class Debug
    {
        internal static void Write(LogType type, string message)
        {
            Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
            Application.RaiseLog(message, type);
        }

        public static void Log(object message)
        {
            Write(LogType.Log, message?.ToString() ?? "Null");
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message?.ToString() ?? "Null");
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message?.ToString() ?? "Null");
        }
    }
}
