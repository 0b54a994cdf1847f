using UnityEngine;
using UnityEngine.UI;
using SydaTia.Game;
namespace Ixberex
{

    public class CreditWithdrawCommitPanel : AbstractPanel
    {
        [SerializeField] private Button m_BtnWithdraw;

        [SerializeField] private Button m_BtnBack;

        [SerializeField]
        private InputField m_InputName;
        [SerializeField]
        private InputField m_InputID;

        string m_ItemIndex;

        protected override void OnUIInit()
        {
            m_BtnWithdraw.onClick.AddListener(OnClickWithdraw);
            m_BtnBack.onClick.AddListener(OnClickBack);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            OpenDependPanel<EngineUI>(EngineUI.MaskPanel, -1);

            if (args != null && args.Length > 0)
            {
                // The item index arrives as the first open argument; without it the withdraw click
                // cannot look up its table row.
                m_ItemIndex = args[0].ToString();
            }
        }

        private void OnClickBack()
        {
            this.CloseSelfPanel();
        }

        private void OnClickWithdraw()
        {
            // Both fields must be filled before anything is sent to the server.
            if (string.IsNullOrEmpty(m_InputName.text) || string.IsNullOrEmpty(m_InputID.text))
            {
                TSingleton<FloatMessage>.S.ShowMsg("姓名或身份证号不能为空");
                return;
            }

            // Connection panel opens before the request so the player sees progress while it runs.
            TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.CreditServerConnectPanel);
            //请求提交
            var conf = TDCreditWithdrawTable.GetData(int.Parse(m_ItemIndex));
            var suffix = conf.cash;
            // Request id is "draw_" plus the row's cash value, not the item index itself.
            TSingleton<CreditServerMgr>.S.WithdrawRequest("draw_" + suffix, m_InputName.text, m_InputID.text, "提现活动", Application.productName);
            Log.e("任务后缀Id:draw_" + suffix);
        }
    }
}
