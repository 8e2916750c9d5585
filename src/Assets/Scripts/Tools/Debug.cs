/*
 * Forwards plain, warning and error log messages unchanged to UnityEngine.Debug, so game code can
 * call it in place of the engine class.
 */
namespace dradevan.Tools
{
    /// <summary>
    /// 游戏的日志，转给UnityEngine.Debug
    /// </summary>
    public class Debug
    {
        public static void Log(object message)
        {
            UnityEngine.Debug.Log(message);
        }

        public static void LogWarning(object message)
        {
            UnityEngine.Debug.LogWarning(message);
        }

        public static void LogError(object message)
        {
            UnityEngine.Debug.LogError(message);
        }
    }
}
