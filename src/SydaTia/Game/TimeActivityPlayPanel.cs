/*
 * Runs the rocket launch mini-game. Holding the start button pumps a power bar and shakes the
 * rocket. Releasing turns the bar's fill into a flight whose height counter, reward markers,
 * particles and duration all scale with that power. After landing, a reward panel opens with gas
 * by power tier, or server coins on activity counts 2 and 4. The reward panel's closing, or the
 * credit prop-closed event, calls OnReset, which closes this panel once MAXCOUNT launches are used
 * and otherwise readies another launch.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SydaTia.Game;
using Ixberex;

namespace SydaTia.Game
{
    public class TimeActivityPlayPanel : AbstractPanel
    {
        [SerializeField] RocketMan m_Man;
        [SerializeField] Button m_BtnStart;
        [SerializeField] Transform m_RootBg;
        [SerializeField] Image m_ImgPower;
        [SerializeField] Slider m_SliderScore;
        [SerializeField] Transform[] m_RewardImgs;
        [SerializeField] Transform m_ScoreBg;
        [SerializeField] Image[] m_ImgFades;

        [SerializeField] Text m_TxtCount;
        [SerializeField] Text m_TxtScore;
        [SerializeField] Text m_TxtScore2;

        [SerializeField] ParticleSystem[] m_Particles;
        /// <summary>
        /// Base flight time. OnStartBtnUp sets it to 2 before both the score tween and the particle
        /// duration use it.
        /// </summary>
        private float time = 0;

        private int m_Count = 0;
        private float m_Power = 0;

        /// <summary>
        /// Launches allowed per opening. With 1, the first OnReset after a flight closes the panel.
        /// </summary>
        private const int MAXCOUNT = 1;
        /// <summary>
        /// Height shown by the score text at full power.
        /// </summary>
        private const int MAXSCORE = 1200;
        private DG.Tweening.Core.TweenerCore<float, float, DG.Tweening.Plugins.Options.FloatOptions> m_AnimPower;
        private Tweener m_ShakeAnim = null;
        protected override void OnUIInit()
        {
            m_Man.Init();
        }

        protected override void OnOpen()
        {
            RegisterEvent(CreditEventID.OnCreditGetPropClosed, HandleEvent);
            // Counters are cleared on every opening, so the launch allowance restarts each time
            // the panel opens.
            m_Count = 0;
            m_Power = 0;
            Reset();
            UpdateCount();
        }

        protected override void OnClose()
        {
            base.OnClose();
            UnRegisterAllEvent();
        }

        public override BackKeyCodeResult OnBackKeyDown()
        {
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }

        private void UpdateCount()
        {
            // Shows the remaining launches, MAXCOUNT minus launches so far, in a sentence of the
            // form "you have N chances".
            m_TxtCount.text = string.Format("你有<color=#D24023><size=35> {0} </size></color>次机会", MAXCOUNT - m_Count);
        }

        public void OnStartBtnDown()
        {
            // The bar swings from its fill at press time up to 1 and back, 0.5 seconds each way,
            // looping forever. The fill at release becomes the launch power.
            float startValue = m_ImgPower.fillAmount;
            m_AnimPower = DOTween.To(
                        () => startValue,
                        (x) =>
                        {
                            m_ImgPower.fillAmount = x;
                        },
                        1f,
                        0.5f)
                  .SetEase(Ease.InOutQuad)
                  .SetLoops(-1, LoopType.Yoyo);

            // Infinite shake loop on the rocket, killed on release.
            m_ShakeAnim = m_Man.transform
                .DOShakePosition(0.4f, 7f, 20, 90, false)
                .SetLoops(-1);
        }

        public void OnStartBtnUp()
        {
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("time_fly");
            time = 2f;
            // Power is read before the power tween is killed, so it equals the fill shown at the
            // moment of release.
            m_Power = m_ImgPower.fillAmount;
            m_Count++;
            if (m_ShakeAnim != null)
            {
                m_ShakeAnim.Kill();
            }
            FadeImg();
            PlayPartices();
            m_ScoreBg.gameObject.SetActive(true);
            m_TxtScore.gameObject.SetActive(true);
            m_BtnStart.gameObject.SetActive(false);
            m_AnimPower.Kill();
            m_AnimPower = null;

            // 开始飞行
            DOTween.To(
                       () => 0f,
                       (x) =>
                       {
                           // The tween runs x from 0 to m_Power over 2*(1+m_Power) seconds. For
                           // power 0.6 it lasts 3.2 seconds and the score stops at 720.
                           m_SliderScore.value = x;
                           m_TxtScore.text = (int)(MAXSCORE * x) + "米";
                           m_TxtScore2.text = m_TxtScore.text;
                           // Each reward marker grows once when x passes its threshold of 0.25,
                           // 0.5, 0.75 or 0.95. The check against Vector3.one keeps a marker from
                           // being rescaled on later updates. Markers above the final power never
                           // grow.
                           if (x >= 0.25 && m_RewardImgs[0].localScale == Vector3.one)
                           {
                               m_RewardImgs[0].localScale = Vector3.one * 1.2f;
                           }
                           if (x >= 0.5 && m_RewardImgs[1].localScale == Vector3.one)
                           {
                               m_RewardImgs[1].localScale = Vector3.one * 1.22f;
                           }
                           if (x >= 0.75 && m_RewardImgs[2].localScale == Vector3.one)
                           {
                               m_RewardImgs[2].localScale = Vector3.one * 1.25f;
                           }
                           if (x >= 0.95 && m_RewardImgs[3].localScale == Vector3.one)
                           {
                               m_RewardImgs[3].localScale = Vector3.one * 1.3f;
                           }
                       },
                       m_Power,
                       (time * (1 + m_Power)))
                  .SetEase(Ease.InOutQuad).OnComplete(() =>
                  {
                      OnEndFly();
                  });

            // Starts the rocket and background motion alongside the score tween.
            OnStart();
        }

        private void OnStart()
        {
            m_Man.OnStart();
            // The background moves down by the canvas height plus 100 in 0.4 seconds, taking it
            // off screen so the rocket appears to climb. Reset moves it back to zero.
            float resY = UIMgr.S.uiRoot.rootCanvas.rectTransform().sizeDelta.y;
            m_RootBg.DOLocalMoveY(-resY-100f, 0.4f);
        }

        private void OnEndFly()
        {
            m_Man.OnEnd();
            // Each finished flight raises the counter that TimeActRocket reads to stop sending
            // rockets after more than 5.
            ActivityDataMgr.AddRocketUpTimes();
            PausePartices();
            this.CallWithDelay(() =>
            {
                // Tiers use the same thresholds as the reward markers. Power 0.6 is below 0.75 and
                // gives tier 3; 0.95 or more gives tier 5.
                int reward = 1;
                if (m_Power < 0.25f)
                {
                    reward = 1;
                }
                else if (m_Power < 0.5)
                {
                    reward = 2;
                }
                else if (m_Power < 0.75)
                {
                    reward = 3;
                }
                else if (m_Power < 0.95f)
                {
                    reward = 4;
                }
                else
                {
                    reward = 5;
                }
                // On activity counts 2 and 4, the server mission period_coin_1 or period_coin_2 is
                // submitted instead. A waiting tip shows until the reply arrives.
                if (ActivityDataMgr.GetTimeActivityData().count == 2 || ActivityDataMgr.GetTimeActivityData().count == 4)
                {
                    string missionKey = "period_coin_1";
                    if (ActivityDataMgr.GetTimeActivityData().count == 4)
                    {
                        missionKey = "period_coin_2";
                    }
                    TipsMgr.S.WaitingOpen();
                    CreditServerMgr.S.HttpHandler.MissionSubmit(DataClassHandler<CreditLocalData>.data.userId,
                        missionKey, (CreditHttpPortData.Mission_Submit.DataReceive data) =>
                        {
                            TipsMgr.S.WaitingClose();
                            // A failed or empty reply falls back to the gas reward for the power
                            // tier, so a reward panel opens either way.
                            if (data.code == (int)CreditResponseDataCode.CODE_OK && data.data != null)
                            {
                                // The reward panel reads this panel, the property type, and either
                                // the server data or the tier from its arguments. It calls OnReset
                                // here when it closes.
                                UIMgr.S.OpenTopPanel<TimeActUIID>(TimeActUIID.RewardPanel, null, this, PropertyType.Coin, data.data);
                            }
                            else
                            {
                                UIMgr.S.OpenTopPanel<TimeActUIID>(TimeActUIID.RewardPanel, null, this, PropertyType.Gas, reward);
                            }
                        });
                }
                else
                {
                    UIMgr.S.OpenTopPanel<TimeActUIID>(TimeActUIID.RewardPanel, null, this, PropertyType.Gas, reward);
                }
            }, 1);
        }

        private void Reset()
        {
            m_Man.Reset();
            m_ScoreBg.gameObject.SetActive(false);
            m_BtnStart.gameObject.SetActive(true);
            m_TxtScore.gameObject.SetActive(false);
            m_ImgPower.fillAmount = 0;
            m_SliderScore.value = 0;
            m_RootBg.localPosition = Vector3.zero;

            // A power tween still running, as when the panel reopens before a release, is killed
            // so it stops writing to the bar.
            if (m_AnimPower != null)
            {
                m_AnimPower.Kill();
                m_AnimPower = null;
            }

            ShowImg();
            ResetRewards();
        }
        public void OnReset()
        {
            // Reaching MAXCOUNT ends the session. Below it, the count text and layout are restored
            // for another launch.
            if (m_Count == MAXCOUNT)
            {
                CloseSelfPanel();
            }
            else
            {
                UpdateCount();
                Reset();
            }

        }

        #region 玩法表现
        private void FadeImg()
        {
            for (int i = 0; i < m_ImgFades.Length; i++)
            {
                m_ImgFades[i].DOFade(0, 0.6f);
            }
        }

        private void ShowImg()
        {
            for (int i = 0; i < m_ImgFades.Length; i++)
            {
                m_ImgFades[i].color = Color.white;
            }
        }

        private void ResetRewards()
        {
            for (int i = 0; i < m_RewardImgs.Length; i++)
            {
                m_RewardImgs[i].localScale = Vector3.one;
            }
        }

        private void PausePartices()
        {
            for (int i = 0; i < m_Particles.Length; i++)
            {
                m_Particles[i].Pause();
            }
        }

        private void ClearPartices()
        {
            for (int i = 0; i < m_Particles.Length; i++)
            {
                m_Particles[i].Pause();
            }
        }

        private void PlayPartices()
        {
            for (int i = 0; i < m_Particles.Length; i++)
            {
                // Each system is stopped and cleared before its main duration changes, because
                // Unity does not allow changing the duration while it plays. The duration then
                // matches the flight length.
                m_Particles[i].Stop();
                m_Particles[i].Clear();
                var mod = m_Particles[i].main;
                mod.duration = time * (1 + m_Power);
                m_Particles[i].Play();
            }
        }

        #endregion

        private void HandleEvent(int key, params object[] args)
        {
            if (key == (int)CreditEventID.OnCreditGetPropClosed)
            {
                OnReset();
            }
        }
    }

}
