// Stand-in for UnityEngine.Debug (Unity engine, not available here): log calls print to standard output
// (warnings and errors with a prefix); exceptions are also kept in Host.Exceptions; drawing calls draw nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(Text(message)); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + Text(message)); }
        public static void LogError(object message) { Console.WriteLine("Error: " + Text(message)); }
        public static void LogException(Exception exception)
        {
            Host.exceptions.Add(exception);
            Console.WriteLine("Exception: " + exception);
        }

        // Pauses the editor in Unity; a player goes on.
        public static void Break() { }

        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
    }
}
