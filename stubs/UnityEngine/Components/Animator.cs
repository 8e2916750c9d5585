// Stand-in for Unity's engine type Animator: holds the state it is told to play and its parameters; nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1f;
        internal string strState = "";      // 最后播放的状态名
        [System.NonSerialized] Dictionary<string, object> dicParam = new Dictionary<string, object>();     // 参数 (克隆体从空表开始)

        public void Play(string stateName) { strState = stateName; }

        /// <summary>
        /// Keeps any name; Unity ignores undefined parameters.
        /// </summary>
        public void SetInteger(string name, int value) { dicParam[name] = value; }
        public int GetInteger(string name) { object o; return dicParam.TryGetValue(name, out o) ? (int)o : 0; }
        public void SetFloat(string name, float value) { dicParam[name] = value; }
    }
}
