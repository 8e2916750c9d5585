// Stand-in for Unity's UnityEngine.MonoBehaviour: the game's scripts; coroutines and Invoke run by the Engine's frame loop.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool engAwoken, engStarted, engOnEnabled;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator e = Engine.Call(this, methodName, value, value != null) as IEnumerator;
            return e == null ? null : Engine.StartCoroutine(this, e, methodName);
        }
        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName, null); }
        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, null, routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.bDone = true; }
        public void StopAllCoroutines() { Engine.StopCoroutines(this, null, null); }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Engine.lstInvoke.RemoveAll(i => i.mb == this); }
        public void CancelInvoke(string methodName) { Engine.lstInvoke.RemoveAll(i => i.mb == this && i.strMethod == methodName); }

    }
}
