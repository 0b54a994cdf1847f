/*
 * Task dialog with two tabs, daily tasks and achievements, switched by a pair of toggles. Opening
 * shows the mask, clears the task red point and fills both groups with this panel as owner;
 * closing clears both groups.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public class CreditTaskPanel : AbstractAnimPanel
    {
        [SerializeField] private Button m_BtnClose;
        [SerializeField] private Toggle m_ToggleDaily;
        [SerializeField] private Toggle m_ToggleAchieve;
        [SerializeField] private CreditDailyTaskGroup m_GroupDaily;
        [SerializeField] private CreditAchievementGroup m_GroupAchievement;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnClose.onClick.AddListener(OnClickClose);
            m_ToggleDaily.onValueChanged.AddListener(OnToggleDaily);
            m_ToggleAchieve.onValueChanged.AddListener(OnToggleAchievement);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            OpenDependPanel<EngineUI>(EngineUI.MaskPanel);
            EventSystem.S.Send(CreditEventID.OnCreditTaskRedPoint, false);
            // Both groups are filled on open, even though only one is visible at a time.
            m_GroupDaily.InitItems(this);
            m_GroupAchievement.InitItems(this);
        }

        protected override void OnClose()
        {
            base.OnClose();
            m_GroupDaily.ClearItems();
            m_GroupAchievement.ClearItems();
        }

        private void OnClickClose()
        {
            CloseSelfPanel();
        }

        private void OnToggleDaily(bool isOn)
        {
            // Each handler acts only when its toggle turns on, showing its own group and hiding
            // the other, so the other toggle's off event changes nothing.
            if (isOn)
            {
                m_GroupDaily.gameObject.SetActive(isOn);
                m_GroupAchievement.gameObject.SetActive(!isOn);
            }
        }

        private void OnToggleAchievement(bool isOn)
        {
            if (isOn)
            {
                m_GroupAchievement.gameObject.SetActive(isOn);
                m_GroupDaily.gameObject.SetActive(!isOn);
            }
        }
    }
}
