// Stand-in of the Unity engine's AudioSource: a silent audio device that keeps its state.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        [SerializeField] internal AudioClip m_Clip;
        [SerializeField] internal float m_Volume = 1f;
        [SerializeField] internal bool m_Loop;
        [SerializeField] internal bool m_Mute;
        [SerializeField] internal bool m_PlayOnAwake = true;
        internal bool m_Playing;
        internal double m_Start;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool mute { get => m_Mute; set => m_Mute = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public bool isPlaying => m_Playing && (m_Loop || Time.s_Time - m_Start < m_Clip.length);

        public void Play() { m_Playing = m_Clip != null; m_Start = Time.s_Time; }
        public void Stop() { m_Playing = false; }
        public void Pause() { m_Playing = false; }
        /// <summary>
        /// Does nothing here, unlike Unity, which plays the clip once over the source's own sound.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }
}
