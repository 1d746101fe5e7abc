// Stand-in for the Unity engine (UnityEngine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>Every logged message in order; errors and warnings too.</summary>
        public static readonly List<string> logs = new List<string>();

        static void Write(string s, bool error)
        {
            logs.Add(s);
            (error ? Console.Error : Console.Out).WriteLine(s);
        }
        static string Str(object m) => m == null ? "Null" : m.ToString();

        public static void Log(object message) => Write(Str(message), false);
        /// <summary>
        /// The context is ignored here; Unity links the message to that object in the Editor.
        /// </summary>
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Write(Str(message), false);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Write(Str(message), true);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception e) => Write(e.ToString(), true);

        internal static void ResetStatics() { logs.Clear(); }
    }
}
