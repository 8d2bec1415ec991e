// Stand-in for Unity's Debug: logs go to standard output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild => true;
        public static void Log(object message) => Write("", message, null);
        public static void Log(object message, Object context) => Write("", message, context);
        public static void LogWarning(object message) => Write("Warning: ", message, null);
        public static void LogWarning(object message, Object context) => Write("Warning: ", message, context);
        public static void LogError(object message) => Write("Error: ", message, null);
        public static void LogError(object message, Object context) => Write("Error: ", message, context);
        public static void LogException(Exception exception) => LogException(exception, null);
        public static void LogException(Exception exception, Object context)
        {
            EngineHost.Exceptions.Add(exception);
            Write("Exception: ", exception, context);
        }
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void Break() => Write("", "Debug.Break", null);
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }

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
