// Stand-in of the Unity engine's ParticleSystem: play state and main-module settings only, no particles.
namespace UnityEngine
{
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        [SerializeField] internal float m_Duration = 5f;
        [SerializeField] internal bool m_Loop = true;
        [SerializeField] internal bool m_PlayOnAwake = true;
        internal bool m_Playing, m_Paused;

        public bool isPlaying => m_Playing;
        public bool isPaused => m_Paused;
        public bool isStopped => !m_Playing && !m_Paused;
        public MainModule main => new MainModule(this);

        public void Play() => Play(true);
        public void Stop() => Stop(true);
        public void Pause() => Pause(true);
        public void Clear() => Clear(true);
        public void Play(bool withChildren) => Each(withChildren, p => { p.m_Playing = true; p.m_Paused = false; });
        public void Stop(bool withChildren) => Each(withChildren, p => { p.m_Playing = false; p.m_Paused = false; });
        public void Pause(bool withChildren) => Each(withChildren, p => { if (p.m_Playing) { p.m_Playing = false; p.m_Paused = true; } });
        /// <summary>
        /// Does nothing here because no particles exist; Unity removes all live particles.
        /// </summary>
        public void Clear(bool withChildren) { }

        void Each(bool withChildren, System.Action<ParticleSystem> a)
        {
            if (!withChildren) a(this);
            else foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) a(p);
        }

        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem system) { m_System = system; }

            public float duration { get => m_System.m_Duration; set => m_System.m_Duration = value; }
            public bool loop { get => m_System.m_Loop; set => m_System.m_Loop = value; }
            public bool playOnAwake { get => m_System.m_PlayOnAwake; set => m_System.m_PlayOnAwake = value; }
        }
    }

    public class ParticleSystemRenderer : Renderer { }
}
