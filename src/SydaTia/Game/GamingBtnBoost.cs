/*
 * Drives the boost button's look from the OnBoost event. Every call to HandleBoost cancels any
 * running countdown, refreshes the multiplier badge from GameInfoData, and then picks a state. A
 * positive duration shows the enabled object, starts a one-second countdown on the label, locks
 * the button and plays the particles. Anything else restores the idle state. Both paths end by
 * asking MergeMgr to recalculate profit. The handler is registered in Awake and removed in
 * OnDestroy, and Start runs it once with no arguments so the button opens idle.
 */
namespace SydaTia.Game
{
    using UnityEngine;
    using UnityEngine.UI;
    using Ixberex;
    using Spine.Unity;
    using DG.Tweening;

    public class GamingBtnBoost : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_ObjEnable;
        [SerializeField]
        private GameObject m_ObjDisable;
        [SerializeField]
        private Text m_TxtTime;
        [SerializeField]
        private Text m_TxtMulti;
        [SerializeField]
        private Button m_BtnBg;
        [SerializeField]
        private ParticleSystem m_ParticleSystem;

        private Sequence m_Sequence;
        /// <summary>
        /// -1 means no countdown timer is pending; CancelCd checks for this value before
        /// cancelling.
        /// </summary>
        private int m_CdTime = -1;

        #region Lifecycle
        void Awake()
        {
            TSingleton<EventSystem>.S.Register(EventID.OnBoost, HandleBoost);
        }

        void OnDestroy()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnBoost, HandleBoost);
        }

        void Start()
        {
            HandleBoost(0);
            // Reading .material gives the renderer its own material instance. That instance's
            // shader is then replaced with the one Shader.Find returns for the same name.
            string shaderName = m_ParticleSystem.transform.GetComponent<Renderer>().material.shader.name;
            m_ParticleSystem.transform.GetComponent<Renderer>().material.shader = Shader.Find(shaderName);
            // The particles stay stopped until a boost with a positive duration starts.
            m_ParticleSystem.Stop();
        }
        
        private void HandleBoost(int key, params object[] parm)
        {
            int duration = 0;
            if (parm.Length > 0)
            {
                // The first argument is unboxed as an int, so it must be a boxed int. Any other
                // type throws InvalidCastException.
                duration = (int)parm[0];
            }

            // Cancelling first keeps repeated boost events from stacking timers, so only the
            // newest countdown writes the label.
            CancelCd();
            // The badge is hidden whenever the remaining count is zero or less, but its text is
            // still updated.
            m_TxtMulti.transform.parent.gameObject.SetActive(DataClassHandler<GameInfoData>.data.m_SurplusTimes > 0);
            m_TxtMulti.text = DataClassHandler<GameInfoData>.data.m_SurplusTimes.ToString();
            if (duration > 0)
            {
                int cdtime = duration;
                m_ObjEnable.SetActive(true);
                m_ObjDisable.SetActive(false);
                SetCdTxt(cdtime);

                // The callback receives a tick count and shows the time left. For example, with
                // duration 30 the label reads 30, then 29 after one tick, and if the count reaches
                // 30 it shows 0, which triggers the end-of-boost call in SetCdTxt.
                m_CdTime = TMonoSingleton<Timer>.S.Post2Really((count) =>
                {                 
                    SetCdTxt(cdtime - count);                
                }, 1.0f, cdtime);

                m_BtnBg.interactable = false;           
                // Checking isPlaying stops a repeated event from restarting the effect.
                if (!m_ParticleSystem.isPlaying)
                    m_ParticleSystem.Play();
            }
            else
            {
                m_ParticleSystem.Stop();
                m_ObjEnable.SetActive(false);
                m_ObjDisable.SetActive(true);
                m_BtnBg.interactable = true;
            }
            TSingleton<MergeMgr>.S.CalcCurProfit();
        }

        

        private void SetCdTxt(int cdtime)
        {
            m_TxtTime.text = cdtime.ToString();
            // This branch is reached only from the countdown callback, since the direct call above
            // always passes a positive value.
            if (cdtime <= 0)
            {
                DataClassHandler<GameInfoData>.data.AddBoostEndTimeStamp(0);
            }
        }

        private void CancelCd()
        {
            if (m_CdTime != -1)
            {
                TMonoSingleton<Timer>.S.Cancel(m_CdTime);
                m_CdTime = -1;
            }
            if (m_Sequence != null)
            {
                m_Sequence.Kill(false);
                m_Sequence = null;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Exposes the button so other code can attach click handling; this class adds no listener
        /// to it.
        /// </summary>
        public Button BtnBg
        {
            get
            {
                return m_BtnBg;
            }
        }
        #endregion
    }
}
