// Stand-in for UnityEngine.AudioSource and AudioClip: nothing sounds; a source records its clip,
// volume and the like, and counts as playing while its clip would still be sounding on game time
// (a looping clip until stopped). A clip the art would have held is a blank clip of 1 s.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public delegate void PCMReaderCallback(float[] data);
        public delegate void PCMSetPositionCallback(int position);

        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;

        bool m_Playing;
        bool m_Paused;
        float m_Start;          // game time the clip's start corresponds to
        float m_PausedAt;       // position in the clip when paused
        float m_OneShotEnd;     // when the last one-shot ends

        public float time
        {
            get
            {
                if (!m_Playing) return 0f;
                return m_Paused ? m_PausedAt : Time.time - m_Start;
            }
            set { m_Start = Time.time - value; m_PausedAt = value; }
        }

        public bool isPlaying
        {
            get
            {
                if (Time.time < m_OneShotEnd) return true;
                if (!m_Playing || m_Paused) return false;
                float length = (object)clip != null ? clip.length : 0f;
                return loop || Time.time - m_Start < length;
            }
        }

        public void Play()
        {
            m_Playing = (object)clip != null;
            m_Paused = false;
            m_Start = Time.time;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_OneShotEnd = 0f;
        }

        public void Pause()
        {
            if (!m_Playing || m_Paused) return;
            m_PausedAt = Time.time - m_Start;
            m_Paused = true;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if ((object)clip == null) return;
            float end = Time.time + clip.length;
            if (end > m_OneShotEnd) m_OneShotEnd = end;
        }
    }
}
