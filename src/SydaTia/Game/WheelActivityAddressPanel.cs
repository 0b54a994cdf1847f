/*
 * Collects a name, phone and address for a physical reward and claims that reward through the
 * credit server. On init the panel asks the server for stored user data and refills the three
 * inputs whenever the credit store data change event fires. Opening it with a reward config as the
 * first argument fills the inputs from the local copy. Confirming checks the input and the coin
 * balance, then runs a chain of server callbacks: check the remaining stock, submit the coin cost,
 * reset the pieces and record the redeem, report the claim, and finally store the entered contact
 * details.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Ixberex;
using UnityEngine.EventSystems;

namespace SydaTia.Game
{
    public class WheelActivityAddressPanel : AbstractAnimPanel
    {
        [SerializeField] private InputField m_InputName;
        [SerializeField] private InputField m_InputPhone;
        [SerializeField] private InputField m_InputAddress;
        [SerializeField] private Button m_BtnOK;
        /// <summary>
        /// Set only by OnPanelOpen from args[0]; while it is null, OnClickOK does nothing.
        /// </summary>
        private TDWheelActivityReward m_Conf;

        protected override void OnUIInit()
        {
            m_BtnOK.onClick.AddListener(OnClickOK);

            TSingleton<CreditServerMgr>.S.RetrieveUserData();
            TSingleton<Ixberex.EventSystem>.S.Register<CreditEventID>(CreditEventID.OnCreditStoreDataChange, UpdateInfo);
        }

        protected override void OnPanelOpen(params System.Object[] args)
        {
            // With no argument, the previous m_Conf and the current input text are kept.
            if (args == null || args.Length <= 0) return;
            m_Conf = (TDWheelActivityReward)args[0];
            // UpdateInfo ignores the key and the argument; this call only copies the stored
            // contact data into the inputs.
            UpdateInfo(0, new object[] { "" });
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("open_redeem_adress_panel", m_Conf.dotName);
        }
        /// <summary>
        /// Has the event handler form, so it serves both as the store-data-change listener and as a
        /// direct refresh. It overwrites whatever the player has typed.
        /// </summary>
        private void UpdateInfo(int key, params object[] parm)
        {
            CreditServerStoreData storeData = DataClassHandler<CreditLocalData>.data.creditServerStoreData;
            m_InputName.text = storeData.m_Name;
            m_InputPhone.text = storeData.m_Phone;
            m_InputAddress.text = storeData.m_Adress;
        }
        /// <summary>
        /// Checks run in order: all three fields non-empty, then a local coin balance of at least
        /// coinNum, and only then is the server asked for the stock and the cost.
        /// </summary>
        private void OnClickOK()
        {
            if (m_Conf == null) return;
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("activity_click_sure_redeem", m_Conf.dotName);
            string name = m_InputName.text;
            string phone = m_InputPhone.text;
            string address = m_InputAddress.text;
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(phone) || string.IsNullOrEmpty(address))
            {
                TSingleton<FloatMessage>.S.ShowMsg("请检查输入");
                return;
            }
            if (DataClassHandler<CreditLocalData>.data.PtCount() < m_Conf.coinNum)
            {
                TSingleton<FloatMessage>.S.ShowMsg("元宝不足");
                return;
            }
            GetReward();
        }
        /// <summary>
        /// The cost is submitted only when the server still has claims left and a remote reward id
        /// exists; otherwise the player sees the sold-out message. Pieces are reset and a redeem
        /// record is added once the server reports the cost as submitted; a failed submit shows
        /// nothing here.
        /// </summary>
        private void GetReward()
        {
            // The id can be empty. The stock check still runs with it, and the empty case is only
            // reached inside the callback after MissionSubmitCost reports success.
            string id = ActivityDataMgr.GetWheelActivityData().GetRemoteReward(m_Conf.id);
            TSingleton<CreditServerMgr>.S.HandleActivityStatus(id, (dataReceive) =>
           {
               if (dataReceive.data.rest_claim_number > 0)
               {
                   TSingleton<CreditServerMgr>.S.MissionSubmitCost(m_Conf.coinNum, (bool success) =>
                   {
                       if (!success)
                       {
                           return;
                       }
                       // Pieces are set to 0 whether or not a remote id exists.
                       var item = ActivityDataMgr.GetWheelActivityData().GetDataByID(m_Conf.pieceID);
                       if (item != null)
                       {
                           item.SetPiece(0);
                       }
                       if (!string.IsNullOrEmpty(id))
                       {
                           ActivityDataMgr.GetWheelActivityData().AddRedeemItemData(m_Conf.id, CustomExtensions.GetTimeStamp());
                           TSingleton<FloatMessage>.S.ShowMsg("提交成功");
                           // The panel closes before the claim report returns; the later callbacks
                           // still read the three input fields directly.
                           CloseSelfPanel();
                           TSingleton<CreditServerMgr>.S.ReportClaimPrize(id, (claimData) =>
                           {
                               if (claimData != null && claimData.code == (int)CreditResponseDataCode.CODE_OK)
                               {
                                   // The contact details are joined into one comma-separated
                                   // string in name, phone, address order and stored under the key
                                   // from GetStoreKey.
                                   string values = string.Format("{0},{1},{2}", m_InputName.text, m_InputPhone.text, m_InputAddress.text);
                                   TSingleton<CreditServerMgr>.S.StoreUserData(DataClassHandler<CreditLocalData>.data.creditServerStoreData.GetStoreKey(), values, (result) =>
                                   {
                                       Log.w("data  数据上报是否成功= " + result.code + "  " + result.overwritten.ToString());
                                   });
                               }
                           });
                       }
                       else
                       {
                           TSingleton<FloatMessage>.S.ShowMsg("已被抢兑一空，下次早点兑换");
                       }
                   });
               }
               else
               {
                   TSingleton<FloatMessage>.S.ShowMsg("已被抢兑一空，下次早点兑换");
               }
           });
        }
        /// <summary>
        /// Back closes the panel and stops further back handling.
        /// </summary>
        public override BackKeyCodeResult OnBackKeyDown()
        {
            CloseSelfPanel();
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
    }
}
