// Stands in for Unity's Application: links are printed, Quit only raises a flag the host reads.
using System;

namespace UnityEngine
{
    public static class Application
    {
        // Set by Quit(); the host exits when it sees it.
        public static bool quitRequested;

        public static string version { get { return "1.0"; } }

        // English unless env var UNITY_LANGUAGE names a SystemLanguage (e.g. Portuguese).
        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage language;
                string name = Environment.GetEnvironmentVariable("UNITY_LANGUAGE");
                if (name != null && Enum.TryParse(name, true, out language))
                {
                    return language;
                }
                return SystemLanguage.English;
            }
        }

        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static void OpenURL(string url)
        {
            Console.Out.WriteLine("[url] " + url);
        }

        public static void Quit()
        {
            quitRequested = true;
            Console.Out.WriteLine("[app] quit");
        }
    }
}
