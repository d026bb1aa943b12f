// Stand-in for Unity's Application and RuntimePlatform (UnityEngine is not on this machine).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        IPhonePlayer,
        LinuxPlayer
    }

    public static class Application
    {
        static string dataPath = "./save";

        // The host sets it from $GAME_DATA; the folder is made when first asked for.
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }

        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate;

        // Stand-in's own records, for the host to show.
        public static string lastUrl;
        public static bool quitRequested;

        public static void OpenURL(string url)
        {
            lastUrl = url;
            Console.WriteLine("OpenURL " + url);
        }

        public static void Quit() { quitRequested = true; }

        // Raised by the driver's Engine.Quit after OnApplicationQuit, as Unity raises it on exit.
        public static event Action quitting;

        internal static void RaiseQuitting() { quitting?.Invoke(); }
    }
}
