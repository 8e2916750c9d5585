// Stand-in for Unity's UnityEngine.Input (and Touch, TouchPhase, KeyCode): answers what the host set for each frame.
// A swipe is the touches it is made of (Began, Moved…, Ended over frames), and the same path as mouse button 0.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        // 一帧的输入
        class FrameInput
        {
            public List<Touch> lstTouch = new List<Touch>();
            public List<KeyCode> lstKey = new List<KeyCode>();
            public bool bMouse;
            public Vector3 vecMouse;
        }

        static List<FrameInput> lstQueue = new List<FrameInput>();
        static FrameInput cur = new FrameInput(), prev = new FrameInput();

        static FrameInput Frame(int offset)
        {
            while (lstQueue.Count <= offset)
            {
                FrameInput f = new FrameInput();
                f.vecMouse = cur.vecMouse;
                lstQueue.Add(f);
            }
            return lstQueue[offset];
        }

        // 下一帧按下这个键
        public static void PressKey(KeyCode key) { Frame(0).lstKey.Add(key); }

        // 从 from 划到 to, 用 iFrames 帧 (至少 3: 按下, 移动…, 抬起)
        public static void Swipe(Vector2 from, Vector2 to, int iFrames)
        {
            for (int i = 0; i < iFrames; i++)
            {
                Vector2 pos = from + (to - from) * ((float)i / (iFrames - 1));
                Touch t = new Touch();
                t.position = pos;
                t.phase = i == 0 ? TouchPhase.Began : i == iFrames - 1 ? TouchPhase.Ended : TouchPhase.Moved;
                FrameInput f = Frame(i);
                f.lstTouch.Add(t);
                f.bMouse = i < iFrames - 1;
                f.vecMouse = pos;
            }
        }

        internal static void NextFrame()
        {
            prev = cur;
            if (lstQueue.Count > 0) { cur = lstQueue[0]; lstQueue.RemoveAt(0); }
            else { cur = new FrameInput(); cur.vecMouse = prev.vecMouse; }
        }

        internal static void Reset()
        {
            lstQueue.Clear();
            cur = new FrameInput();
            prev = new FrameInput();
        }

        public static int touchCount { get { return cur.lstTouch.Count; } }
        public static Touch[] touches { get { return cur.lstTouch.ToArray(); } }
        public static Vector3 mousePosition { get { return cur.vecMouse; } }
        /// <summary>
        /// Only button 0 is ever reported as held in this stub, so buttons 1 and 2 always give
        /// false, unlike Unity, which tracks them.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && cur.bMouse; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && cur.bMouse && !prev.bMouse; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !cur.bMouse && prev.bMouse; }
        public static bool GetKeyDown(KeyCode key) { return cur.lstKey.Contains(key); }
    }

    /// <summary>
    /// Touch carries only position and phase here, unlike Unity's Touch, which also has fingerId,
    /// deltaPosition and more.
    /// </summary>
    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    /// <summary>
    /// Only a few key codes are defined here, unlike Unity's KeyCode, which has many more.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
    }
}
