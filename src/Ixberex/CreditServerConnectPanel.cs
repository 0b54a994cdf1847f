/*
 * Waiting panel shown during a withdraw request: it spins a loading image under a mask and arms a
 * timeout. Whichever comes first, the withdraw-progress event or the timeout, shows its message,
 * cancels the timer and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SydaTia.Game;

namespace Ixberex
{
    public class CreditServerConnectPanel : AbstractPanel
    {
        [SerializeField] private Image m_ImgLoading;

        private int m_TimeoutTimer = -1;
        
        protected override void OnUIInit()
        {
            
        }

        protected override void OnPanelOpen(params object[] args)
        {
            OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
            RegisterEvent<CreditEventID>(CreditEventID.OnCreditWithdrawProgressed, OnCreditWithdrawProgressed);
            // The spinner turns 10 degrees about the z axis every 0.2 seconds in an endless
            // incremental loop.
            m_ImgLoading.transform.DORotate(Vector3.forward*10f, 0.2f, RotateMode.WorldAxisAdd).SetLoops(-1, LoopType.Incremental);
            // Clearing any earlier timer before posting keeps a reopen from leaving a stale
            // timeout armed.
            CleanTimer();
            m_TimeoutTimer = Timer.S.Post2Really(OnConnectTimeout, 10);
        }

        protected override void OnClose()
        {
            base.OnClose();
            m_ImgLoading.transform.DOKill();
        }

        private void OnConnectTimeout(int count)
        {
            FloatMessage.S.ShowMsg(TDCreditLanguageTable.GetFormat("WithdrawTimeout"));
            CleanTimer();
            CloseSelfPanel();
        }

        private void CleanTimer()
        {
            // A value of -1 marks that no timer is pending.
            if(m_TimeoutTimer > 0) 
            {
                Timer.S.Cancel(m_TimeoutTimer);
                m_TimeoutTimer = -1;
            }
        }

        private void OnCreditWithdrawProgressed(int key, params object[] args)
        {
            FloatMessage.S.ShowMsg(TDCreditLanguageTable.GetFormat("withdraw_succ"));
            m_ImgLoading.transform.DOKill();
            CleanTimer();
            CloseSelfPanel();
        }
    }
}
