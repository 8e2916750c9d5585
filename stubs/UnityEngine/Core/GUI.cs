// Stand-in for Unity's immediate-mode UnityEngine.GUI: Button answers true once when the host pressed that text; Label records.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        public static Color contentColor = Color.white;
        static string strPress;
        // 这一帧 OnGUI 画出的按钮和文字 (host 的 screen 命令打印)
        public static List<string> lstShown = new List<string>();
        static List<string> lstDrawing = new List<string>();

        // 下一帧按下这个文字的按钮
        public static void Press(string text) { strPress = text; }

        public static bool Button(Rect position, string text)
        {
            lstDrawing.Add("[" + text + "]");
            if (text != strPress) return false;
            strPress = null;
            return true;
        }
        public static void Label(Rect position, string text) { lstDrawing.Add(text); }

        internal static void BeginFrame() { lstDrawing = new List<string>(); }
        internal static void EndFrame() { lstShown = lstDrawing; }
        internal static void Reset() { strPress = null; lstShown = new List<string>(); lstDrawing = new List<string>(); contentColor = Color.white; }
    }

    public static class Screen
    {
        public static int width = 960;
        public static int height = 640;
    }
}
