// Stand-in for Unity's UnityEngine.TextAsset: a text file's text and bytes.
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] arrBytes;

        public TextAsset() { arrBytes = new byte[0]; }
        internal TextAsset(string file)
        {
            name = Path.GetFileNameWithoutExtension(file);
            arrBytes = File.ReadAllBytes(file);
        }

        public byte[] bytes { get { return arrBytes; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(arrBytes).TrimStart('\uFEFF'); } }
        public override string ToString() { return text; }
    }
}
