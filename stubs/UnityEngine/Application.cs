// Stand-in for the Unity engine (UnityEngine).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string dataPath;
        /// <summary>Settable by the host; by default a folder under the system temp folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null) dataPath = Path.Combine(Path.GetTempPath(), "unity-standin-data");
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; }
        }
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Every URL given to OpenURL, in order.</summary>
        public static readonly List<string> openedUrls = new List<string>();
        public static void OpenURL(string url) => openedUrls.Add(url);

        /// <summary>Quit only records that it was asked.</summary>
        public static int quitCalls { get; private set; }
        public static void Quit() => quitCalls++;

        internal static void ResetStatics()
        {
            dataPath = null; targetFrameRate = -1; openedUrls.Clear(); quitCalls = 0;
            QualitySettings.vSyncCount = 1;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }
}
