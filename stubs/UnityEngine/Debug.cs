// Stands in for Unity's Debug: Log prints to stdout.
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
