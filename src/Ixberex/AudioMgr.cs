/*
 * Keeps a map from int ids to AudioSources that it creates as child objects, with clips loaded by
 * name. It remembers the background music's id apart from the sounds. Update destroys every
 * non-background source that has stopped playing. Both switches read PlayerPrefs on every get, and
 * a missing key counts as on.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Background music and sounds from Resources/Sound, each on an AudioSource of its own object
    /// under this one. The music and sound switches are kept in PlayerPrefs.
    /// </summary>
    public class AudioMgr : TMonoSingleton<AudioMgr>
    {
        private const string MUSIC_ENABLE_KEY = "AudioMgr_MusicEnable";
        private const string SOUND_ENABLE_KEY = "AudioMgr_SoundEnable";

        /// <summary>
        /// Holds the background music and every sound that is still playing, each under the id
        /// returned to the caller.
        /// </summary>
        private Dictionary<int, AudioSource> m_Sources = new Dictionary<int, AudioSource>();
        /// <summary>
        /// Ids start at 1 and only grow, so -1 never names a source.
        /// </summary>
        private int m_NextId = 1;
        /// <summary>
        /// The value is -1 until the first PlayBg; TryGetValue and Release then find nothing for
        /// it.
        /// </summary>
        private int m_BgId = -1;
        private string m_BgName;

        public bool isMusicEnable
        {
            get { return PlayerPrefs.GetInt(MUSIC_ENABLE_KEY, 1) == 1; }
            set
            {
                PlayerPrefs.SetInt(MUSIC_ENABLE_KEY, value ? 1 : 0);
                AudioSource bg;
                // Turning music on restarts the background only if it exists and is stopped.
                // Turning music off stops it but keeps its object.
                if (m_Sources.TryGetValue(m_BgId, out bg))
                {
                    if (!value)
                    {
                        bg.Stop();
                    }
                    else if (!bg.isPlaying)
                    {
                        bg.Play();
                    }
                }
            }
        }

        public bool isSoundEnable
        {
            get { return PlayerPrefs.GetInt(SOUND_ENABLE_KEY, 1) == 1; }
            set
            {
                PlayerPrefs.SetInt(SOUND_ENABLE_KEY, value ? 1 : 0);
                // Turning sounds off stops every source except the background, and the next Update
                // releases them. Turning sounds on resumes nothing.
                if (!value)
                {
                    foreach (KeyValuePair<int, AudioSource> pair in m_Sources)
                    {
                        if (pair.Key != m_BgId)
                        {
                            pair.Value.Stop();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loops name as the one background music; the same name again keeps it going.
        /// </summary>
        public int PlayBg(string name)
        {
            // The same name with its source still present returns the same id, so the music keeps
            // playing without a restart.
            if (name == m_BgName && m_Sources.ContainsKey(m_BgId))
            {
                return m_BgId;
            }
            // The old background object is destroyed before the new one is made, so at most one
            // background exists.
            Release(m_BgId);
            m_BgName = name;
            m_BgId = Create(name, true);
            // With music off, the background is created but stays silent until isMusicEnable is
            // set to true.
            if (isMusicEnable)
            {
                m_Sources[m_BgId].Play();
            }
            return m_BgId;
        }

        /// <summary>
        /// Plays name once; -1 when sounds are off.
        /// </summary>
        public int PlaySound(string name)
        {
            if (!isSoundEnable)
            {
                // -1 matches no source, so SetVolume(-1, v) does nothing.
                return -1;
            }
            int id = Create(name, false);
            // A sound that is not playing by the next Update is released then.
            m_Sources[id].Play();
            return id;
        }

        public void SetVolume(int id, float volume)
        {
            AudioSource source;
            if (m_Sources.TryGetValue(id, out source))
            {
                source.volume = volume;
            }
        }

        private int Create(string name, bool loop)
        {
            GameObject obj = new GameObject(name);
            // Passing false keeps the child's local position, scale and rotation as they are.
            obj.transform.SetParent(transform, false);
            AudioSource source = obj.AddComponent<AudioSource>();
            // A name "click" loads Resources/Sound/click.
            source.clip = Resources.Load<AudioClip>("Sound/" + name);
            source.loop = loop;
            // Post-increment: the first call returns 1 and the next returns 2.
            int id = m_NextId++;
            m_Sources.Add(id, source);
            return id;
        }

        private void Release(int id)
        {
            AudioSource source;
            if (m_Sources.TryGetValue(id, out source))
            {
                m_Sources.Remove(id);
                Destroy(source.gameObject);
            }
        }

        /// <summary>
        /// A sound that has finished gives its object back.
        /// </summary>
        private void Update()
        {
            // Ids are collected first because Release removes entries from the dictionary, which
            // cannot change while it is being enumerated.
            List<int> finished = new List<int>();
            foreach (KeyValuePair<int, AudioSource> pair in m_Sources)
            {
                // The background is skipped, so a background stopped by the music switch survives
                // and can be played again.
                if (pair.Key != m_BgId && !pair.Value.isPlaying)
                {
                    finished.Add(pair.Key);
                }
            }
            foreach (int id in finished)
            {
                Release(id);
            }
        }
    }
}
