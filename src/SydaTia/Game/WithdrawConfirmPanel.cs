/*
 * Collects a real name and an ID card number before a withdrawal. The mission id comes from the
 * first open argument. The withdraw button checks name, ID and mission id in that order, shows a
 * floating message and stops at the first empty one. When all three are filled it submits a
 * mission built from the id, shows a confirmation and closes. A third button opens the agreement
 * page in the browser.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;
using SydaTia.Game;
namespace SydaTia.Game
{
    public class WithdrawConfirmPanel : AbstractPanel
    {
        [SerializeField]Button m_BtnWithdraw;
        [SerializeField]Button m_BtnClose;
        [SerializeField]InputField m_InputName;
        [SerializeField]InputField m_InputIDCard;
        [SerializeField]Button m_BtnHttp;

        string m_MissionId;

        protected override void OnUIInit()
        {
            m_BtnWithdraw.onClick.AddListener(OnClickWithdraw);
            m_BtnClose.onClick.AddListener(CloseSelfPanel);
            m_BtnHttp.onClick.AddListener(OnClickHttp);
        }
        protected override void OnPanelOpen(params object[] args)
        {
            // With no arguments, m_MissionId keeps the value it held before.
            if (args != null && args.Length > 0)
            {
                m_MissionId = args[0].ToString();
            }
        }
        void OnClickWithdraw()
        {
            if (string.IsNullOrEmpty(m_InputName.text))
            {
                TSingleton<FloatMessage>.S.ShowMsg("请输入真实姓名");
                return;
            }
            if (string.IsNullOrEmpty(m_InputIDCard.text))
            {
                TSingleton<FloatMessage>.S.ShowMsg("请输入正确的身份证号码");
                return;
            }
            if(string.IsNullOrEmpty(m_MissionId))
            {
                TSingleton<FloatMessage>.S.ShowMsg("提现金额错误");
                return;
            }
            // For example, id "7" submits "7_withdraw_mission" with 0, 0 and 1.
            TSingleton<CreditServerMgr>.S.MissionSubmit(m_MissionId + "_withdraw_mission", 0, 0, 1);
            TSingleton<FloatMessage>.S.ShowMsg("您的提现申请已提交");
            CloseSelfPanel();
        }
        void OnClickHttp()
        {
            Application.OpenURL("http://links.example/cooperation_agreement.htm");
        }
    }
}
