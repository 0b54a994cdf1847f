/*
 * Drives the time-activity entrance button. Every frame it fetches the time activity module and
 * picks one of two displays: a countdown over the second background, or the first background with
 * blank text. Which one shows depends on whether the current time window lets the player in.
 * Clicking logs an analytics event and opens the activity's enter panel.
 */
using UnityEngine;
using Ixberex;


namespace SydaTia.Game
{
    public class MainEnterBtn : MonoBehaviour
    {
        [SerializeField] UnityEngine.UI.Text m_TxtRemain;
        [SerializeField] UnityEngine.UI.Button m_BtnEnter;
        [SerializeField] UnityEngine.UI.Image m_ImgBg1;
        [SerializeField] UnityEngine.UI.Image m_ImgBg2;

        private TimeActivityModule m_Module;
        private void Awake()
        {
            m_BtnEnter.onClick.AddListener(OnClickEnter);
        }

        /// <summary>
        /// The module is fetched again each frame, so nothing updates until the manager returns
        /// one. Inside a time-control window, the countdown shows only when the current control
        /// admits the player. Outside any window the countdown always shows. The remaining time is
        /// truncated by the int cast before formatting.
        /// </summary>
        private void Update()
        {
            m_Module = ActivityModuleMgr.S.TimeActivityModule();
            if (m_Module == null)
            {
                return;
            }

            if (m_Module.IsBetweenTimeControl())
            {
                TimeControl control = m_Module.GetCurrentTimeControl();
                if (control != null && m_Module.IsGetInCurrentTime(control))
                {
                    m_TxtRemain.text = DateFormatHelper.FormatTime((int)m_Module.GetRemainTime());
                    m_ImgBg1.gameObject.SetActive(false);
                    m_ImgBg2.gameObject.SetActive(true);
                }
                else
                {
                    m_ImgBg1.gameObject.SetActive(true);
                    m_ImgBg2.gameObject.SetActive(false);
                    m_TxtRemain.text = "";
                }
                return;
            }

            m_TxtRemain.text = DateFormatHelper.FormatTime((int)m_Module.GetRemainTime());
            m_ImgBg1.gameObject.SetActive(false);
            m_ImgBg2.gameObject.SetActive(true);
        }

        private void OnClickEnter()
        {
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("time_click_entrance");
            UIMgr.S.OpenPanel<TimeActUIID>(TimeActUIID.EnterPanel);
        }
    }
}
