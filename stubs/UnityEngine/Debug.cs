// Stand-in for Unity's Debug: logs go to standard output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Write("", message, null);
        public static void Log(object message, Object context) => Write("", message, context);
        public static void LogWarning(object message) => Write("Warning: ", message, null);
        public static void LogWarning(object message, Object context) => Write("Warning: ", message, context);
        public static void LogError(object message) => Write("Error: ", message, null);
        public static void LogError(object message, Object context) => Write("Error: ", message, context);
        public static void LogException(Exception exception, Object context)
        {
            EngineHost.Exceptions.Add(exception);
            Write("Exception: ", exception, context);
        }
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        /// <summary>
        /// Only writes a line here; Unity's Debug.Break pauses the Editor and writes nothing.
        /// </summary>
        public static void Break() => Write("", "Debug.Break", null);

        static void Write(string kind, object message, Object context)
        {
            string text = kind + (message == null ? "Null" : message.ToString());
            EngineHost.LogWritten?.Invoke(kind.TrimEnd(' ', ':'), text);
            if (EngineHost.Quiet) return;
            Console.Out.WriteLine(text);
            Console.Out.Flush();
        }
    }
}
