// Stands in for Unity's Debug: Log to stdout, warnings and errors to stderr.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("[warning] " + message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("[error] " + message);
        }
    }
}
