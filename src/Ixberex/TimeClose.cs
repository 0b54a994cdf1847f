/*
 * Hides a button when its panel opens and shows it after a real-time delay through the shared
 * Timer.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    /// <summary>
    /// A close button that shows only m_DelayTime real seconds after its panel opens.
    /// </summary>
    public class TimeClose : MonoBehaviour
    {
        [SerializeField]
        private Button m_Btn;
        [SerializeField]
        private float m_DelayTime = 3f;

        private int m_TimerId = -1;

        public Button Btn
        {
            get { return m_Btn; }
        }

        public void OnOpen()
        {
            // Cancelling first stops an earlier timer from showing the button early on reopen.
            OnClose();
            m_Btn.gameObject.SetActive(false);
            m_TimerId = TMonoSingleton<Timer>.S.Post2Really(OnDelayEnd, m_DelayTime);
        }

        public void OnClose()
        {
            TMonoSingleton<Timer>.S.Cancel(m_TimerId);
            // Timer ids start at 1, so -1 matches no timer.
            m_TimerId = -1;
        }

        private void OnDelayEnd(int count)
        {
            m_TimerId = -1;
            m_Btn.gameObject.SetActive(true);
        }
    }
}
