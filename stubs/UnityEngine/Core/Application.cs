// Stand-in for Unity's UnityEngine.Application: the data folders beside the program.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static int targetFrameRate = -1;
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string persistentDataPath { get { return Path.Combine(AppContext.BaseDirectory, "PersistentData"); } }
    }
}
