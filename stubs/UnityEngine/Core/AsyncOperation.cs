// Stand-in for Unity's UnityEngine.AsyncOperation: the work is done at once, so it is always done.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
    }
}
