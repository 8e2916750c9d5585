// Stand-in for Unity's engine type ParticleSystem: playing/stopped state over time (duration plus particle lifetime, unless looping); no particles. It starts afresh each time its object is activated (play on awake), so a pooled effect plays again.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float duration = 5f;
        public float startLifetime = 5f;
        public bool loop;
        [System.NonSerialized] bool bStarted;
        [System.NonSerialized] bool bPlaying;
        [System.NonSerialized] bool bPaused;
        [System.NonSerialized] float fStartTime;
        [System.NonSerialized] float fPausedAt;

        // play on awake: 第一次被问时开始播放
        void CheckAwake()
        {
            if (!bStarted) Play();
        }

        internal void engRestart() { bStarted = false; bPaused = false; }

        float Elapsed() { return bPaused ? fPausedAt : Time.time - fStartTime; }

        public float time { get { CheckAwake(); return bPlaying || bPaused ? (loop ? Elapsed() % duration : Mathf.Min(Elapsed(), duration)) : 0f; } }
        public bool isPlaying { get { CheckAwake(); return bPlaying && !bPaused && (loop || Elapsed() < duration + startLifetime); } }
        public bool isStopped { get { return !isPlaying && !bPaused; } }

        public void Play()
        {
            bStarted = true;
            if (bPaused) { fStartTime = Time.time - fPausedAt; bPaused = false; return; }
            bPlaying = true;
            fStartTime = Time.time;
        }
        public void Pause()
        {
            bStarted = true;
            if (!isPlaying) return;
            fPausedAt = Elapsed();
            bPaused = true;
        }
        public void Stop()
        {
            bStarted = true;
            bPlaying = false;
            bPaused = false;
        }
        public void Clear() { bStarted = true; }
    }
}
