// Stand-in for Unity's UnityEngine.WWW: reads a local path or file:// URL at once; other URLs answer an error.
using System.IO;

namespace UnityEngine
{
    public class WWW
    {
        byte[] arrBytes = new byte[0];
        string strError;

        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (url.Contains("://") && !url.StartsWith("file://")) strError = "WWW: only local files are reachable: " + url;
            else if (!File.Exists(path)) strError = "Couldn't open file " + path;
            else arrBytes = File.ReadAllBytes(path);
        }

        public string error { get { return strError; } }
        public byte[] bytes { get { return arrBytes; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(arrBytes).TrimStart('\uFEFF'); } }
    }
}
