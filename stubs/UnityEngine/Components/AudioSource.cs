// Stand-in for Unity's engine types AudioSource, AudioClip and AudioListener: the source keeps its state and its play time runs on the real-time clock; no sound.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal float fLength;

        /// <summary>
        /// A clip's length is 0 unless fLength is set, so a non-looping source with such a clip
        /// reports isPlaying as false at once, whereas Unity takes the length from the audio data.
        /// </summary>
        public float length { get { return fLength; } }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        [System.NonSerialized] bool bPlaying;
        [System.NonSerialized] float fStartReal;     // 播放起点 (realtimeSinceStartup)
        [System.NonSerialized] float fPausedTime;

        float Played() { return bPlaying ? (Time.realtimeSinceStartup - fStartReal) * pitch : fPausedTime; }

        // 播放位置 (秒)
        public float time
        {
            get
            {
                float t = Played();
                if (clip != null && clip.length > 0f) t = loop ? t % clip.length : Mathf.Min(t, clip.length);
                return t;
            }
            set
            {
                fPausedTime = value;
                fStartReal = Time.realtimeSinceStartup - value / pitch;
            }
        }

        public bool isPlaying
        {
            get { return bPlaying && clip != null && (loop || Played() < clip.length); }
        }

        public void Play()
        {
            if (!bPlaying && fPausedTime > 0f) { bPlaying = true; time = fPausedTime; return; }
            bPlaying = true;
            time = 0f;
        }
        public void Pause()
        {
            fPausedTime = Played();
            bPlaying = false;
        }
        public void Stop()
        {
            bPlaying = false;
            fPausedTime = 0f;
        }
    }
}
