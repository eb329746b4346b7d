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
    }
}
