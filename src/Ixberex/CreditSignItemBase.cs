/*
 * Draws one day slot of the sign-in strip and submits the sign-in. SetView compares the slot with
 * the saved signId to mark it signed, signable today or locked, fires OnCreditSignChecked for
 * today's slot, and SetSignState switches the button, check mark, labels and prize alpha to match.
 */
using UnityEngine;

using UnityEngine.UI;
using SydaTia.Game;

namespace Ixberex
{
    public class CreditSignItemBase : MonoBehaviour
    {
        [SerializeField]
        private Image m_ImgCheck;
        [SerializeField]
        private Button m_BtnSign;
        [SerializeField]
        private Text m_TxtPrize;
        [SerializeField]
        private Text m_TxtDays;
        [SerializeField]
        private Image m_ImgDoSign;
        [SerializeField]
        private Text m_TxtDoPrize;

        private int m_Day;
        private TDCreditSign m_Conf;



        private void OnEnable()
        {
            m_BtnSign.onClick.AddListener(OnBtnSignClick);
        }

        private void OnDisable()
        {
            m_BtnSign.onClick.RemoveAllListeners();
        }

        public void SetView(int index)
        {
            m_Day = index + 1;
            // The row is fetched only on the first call, so the item keeps the row for the day it
            // first showed.
            if (m_Conf == null)
            {
                m_Conf = TDCreditSignTable.GetData(m_Day);
            }
            int reward = m_Conf.coinsCount;
            // Day 7 gets a fixed label; other days show coins in thousands, e.g. 2500 coins gives
            // 最高2.5k.
            m_TxtPrize.text = m_Day == 7 ? "宝箱" : string.Format("最高{0}k", reward * 0.001f);
            m_TxtDoPrize.text = m_Day == 7 ? "宝箱" : string.Format("最高{0}k", reward * 0.001f);
            // With signId 2, slots 0 and 1 are signed, slot 2 is today's and slots 3 to 6 are
            // locked.
            if (index < DataClassHandler<CreditLocalData>.data.signData.signId)
            {
                SetSignState(true, false);
            }
            else if (index == DataClassHandler<CreditLocalData>.data.signData.signId)
            {
                bool signable = !DataClassHandler<CreditLocalData>.data.signData.isGetDaily();
                TSingleton<EventSystem>.S.Send(CreditEventID.OnCreditSignChecked, signable, index);
                SetSignState(false, signable);
            }
            else
            {
                SetSignState(false, false);
            }
        }


        private void OnBtnSignClick()
        {
            // Only today's slot can be clicked, so signId + 1 equals m_Day here.
            TSingleton<CreditServerMgr>.S.MissionSubmit(TSingleton<SydaTia.Game.RewardStepControl>.S.GetMissionSign(DataClassHandler<CreditLocalData>.data.signData.signId + 1), 0, 0, 1);

            //satori
            TMonoSingleton<DataAnalysisMgr>.S.SatoriEvt_CheckIn(m_Day.ToString());
        }

        private void SetSignState(bool isSigned, bool isSignAble)
        {
            if (isSignAble)
            {
                // Disabling the Button component, not just interactable, stops clicks on slots
                // that cannot be signed.
                m_BtnSign.enabled = true;
                m_ImgDoSign.gameObject.SetActive(true);
                m_TxtPrize.gameObject.SetActive(false);
            }
            else
            {
                m_BtnSign.enabled = false;
                m_ImgDoSign.gameObject.SetActive(false);
                m_TxtPrize.gameObject.SetActive(true);
            }
            m_BtnSign.interactable = !isSigned;
            m_ImgCheck.gameObject.SetActive(isSigned);
            m_TxtDays.text = isSigned ? "已签" : isSignAble ? "可签" : string.Format("{0}天", m_Day);
            // Signed days dim the prize text to half alpha.
            m_TxtPrize.color = new Color(m_TxtPrize.color.r, m_TxtPrize.color.g, m_TxtPrize.color.b, isSigned ? 0.5f : 1f);
        }
    }
}
