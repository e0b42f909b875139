// Stand-in for the Unity engine (not Unity's code): Application and NetworkReachability.
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    /// <summary>Application settings read from UnityHost.</summary>
    public static class Application
    {
        /// <summary>UnityHost.PersistentDataPath, created if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = UnityHost.PersistentDataPath;
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static NetworkReachability internetReachability
        {
            get { return UnityHost.InternetReachability; }
        }

        /// <summary>Records the address in UnityHost.OpenedUrls and prints "OpenURL: url".</summary>
        public static void OpenURL(string url)
        {
            UnityHost.OpenedUrls.Add(url);
            Console.WriteLine("OpenURL: " + url);
        }
    }
}
