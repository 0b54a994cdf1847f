using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// Cycles the sprites of the Image on its object, one every m_FrameTime seconds. Without a loop
    /// it stops on the last sprite. With m_PlayOnEnable it plays looping whenever it is shown.
    /// </summary>
    public class ImageFrameAnim : MonoBehaviour
    {
        [SerializeField] Sprite[] m_Sprites = new Sprite[0];
        [SerializeField] float m_FrameTime = 0.1f;
        [SerializeField] bool m_PlayOnEnable = true;

        private bool m_IsPlaying;
        private bool m_IsLoop;
        private int m_Index;
        private float m_Time;

        private void OnEnable()
        {
            if (m_PlayOnEnable)
            {
                Play(true);
            }
        }

        public void Play(bool loop)
        {
            m_IsLoop = loop;
            m_IsPlaying = true;
            m_Index = 0;
            m_Time = 0;
            ShowFrame();
        }

        private void Update()
        {
            if (!m_IsPlaying)
            {
                return;
            }
            m_Time += Time.deltaTime;
            if (m_Time < m_FrameTime)
            {
                return;
            }
            m_Time -= m_FrameTime;
            m_Index++;
            if (m_Index >= m_Sprites.Length)
            {
                if (!m_IsLoop)
                {
                    m_IsPlaying = false;
                    return;
                }
                m_Index = 0;
            }
            ShowFrame();
        }

        private void ShowFrame()
        {
            // A view without sprites leaves the Image as it is.
            if (m_Sprites.Length > 0)
            {
                GetComponent<Image>().sprite = m_Sprites[m_Index];
            }
        }
    }
}
