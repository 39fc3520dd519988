// Stand-in for UnityEngine's Debug: one console line per message, errors and exceptions to stderr.
using System;

namespace UnityEngine
{
    public sealed class Debug
    {
        static string Line(object message) { return (message == null ? "Null" : message.ToString()).Replace("\r", "").Replace("\n", " | "); }

        public static void Log(object message) { Console.Out.WriteLine(Line(message)); }
        public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + Line(message)); }
        /// <summary>
        /// The context object is ignored here, whereas Unity links the logged message to that
        /// object in the Editor.
        /// </summary>
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + Line(message)); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + Line(exception)); }
    }
}
