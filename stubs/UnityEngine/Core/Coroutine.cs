// Stand-in for Unity's coroutine types (UnityEngine): YieldInstruction, WaitForSeconds, WaitForEndOfFrame, Coroutine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float fSeconds;
        public WaitForSeconds(float seconds) { fSeconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // 一个协程: 嵌套的 IEnumerator 成栈; objWait 是它在等的东西
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mb;
        internal string strMethod;
        internal IEnumerator eRoot;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object objWait;
        internal float fWaitUntil;
        internal int iStepFrame;
        internal bool bDone;
    }
}
