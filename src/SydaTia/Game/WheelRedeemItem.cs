/*
 * One row of the redeem list, built from a row index into the wheel reward table. SetData shows
 * the owned piece count, remote icon, name, value and coin cost. It picks the enabled or disabled
 * button sprite by whether the owned pieces reach the required number, then asks the credit server
 * for the remaining stock. A tap repeats the local checks and asks the server again. On an OK
 * reply with stock left, piece id 7 rewards reset their pieces and submit a coin mission, while
 * other rewards open the address panel with the config.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class WheelRedeemItem : UListItemView
    {
        [SerializeField]
        private Text m_TxtName;

        [SerializeField]
        private Text m_TxtValue;

        [SerializeField]
        private Text m_TxtDesc;

        [SerializeField]
        private Image m_ImgIcon;

        [SerializeField]
        private Text m_TxtPiece;

        [SerializeField]
        private Button m_Btn;

        [SerializeField]
        private Text m_TxtNum;

        private TDWheelActivityReward m_Conf;

        /// <summary>
        /// Null when the player owns no pieces of this kind. Both the display and the tap handler
        /// treat that as zero pieces.
        /// </summary>
        private WheelActivityItemData m_Data;

        private void Awake()
        {
            // The listener is added once here, so calling SetData again to rebind the row adds no
            // extra handlers.
            m_Btn.onClick.AddListener(OnClickBtn);
        }

        public void SetData(int index)
        {
            // The index is a position in dataList, not a reward id.
            m_Conf = TDWheelActivityRewardTable.dataList[index];
            // Cleared first so that a reused row does not show the previous count while the server
            // reply is pending.
            m_TxtNum.text = "";
            m_Data = ActivityDataMgr.GetWheelActivityData().GetDataByID(m_Conf.pieceID);
            if (m_Data != null)
            {
                m_TxtPiece.text = m_Data.piece.ToString();
            }
            else
            {
                m_TxtPiece.text = "0";
            }

            // act_pieces is 1-based by reward id, so id 1 reads index 0.
            CacheImageMgr.S.SetCDNIcon(m_ImgIcon, CreditRemoteConfMgr.S.CDNHandler.CDNConf.act_pieces[m_Conf.id-1].rewardImg, true);
            m_TxtName.text = m_Conf.name;
            m_TxtValue.text = string.Format("{0}", m_Conf.value);
            m_TxtDesc.text = string.Format("需要支付 {0}元宝 兑换", m_Conf.coinNum);
            if (m_Data != null)
            {
                // The button is enabled only when the owned pieces reach the required number. For
                // example, 4 of 5 stays disabled.
                if (m_Data.piece >= m_Conf.pieceNum)
                {
                    m_Btn.GetComponent<Image>().sprite = TMonoSingleton<GameplayMgr>.S.ResLoader.FindSprite("RedeemSpritesData", "gn_duihuan_liji");
                    m_Btn.enabled = true;
                }
                else
                {
                    m_Btn.GetComponent<Image>().sprite = TMonoSingleton<GameplayMgr>.S.ResLoader.FindSprite("RedeemSpritesData", "gn_duihuan_wufa");
                    m_Btn.enabled = false;
                }
            }
            else
            {
                m_Btn.GetComponent<Image>().sprite = TMonoSingleton<GameplayMgr>.S.ResLoader.FindSprite("RedeemSpritesData", "gn_duihuan_wufa");
                m_Btn.enabled = false;
            }
            string missionKey = ActivityDataMgr.GetWheelActivityData().GetRemoteReward(m_Conf.id);
            // With no mission key there is no server call, and the row shows zero left.
            if (string.IsNullOrEmpty(missionKey))
            {
                if (m_TxtNum != null)
                {
                    m_TxtNum.text = string.Format("剩余{0}份", 0);
                }
            }
            else
            {
                // The reply arrives later. Mathf.Max shows a negative count as 0, and a reply that
                // is not OK leaves the text blank.
                CreditServerMgr.S.HandleActivityStatus(missionKey, dataReceive => {
                    if (dataReceive != null && dataReceive.code == (int)CreditResponseDataCode.CODE_OK)
                    {
                        if(m_TxtNum != null)
                        {
                            m_TxtNum.text = string.Format("剩余{0}份", Mathf.Max(0, dataReceive.data.rest_claim_number));
                        }
                    }
                });
            }
        }

        void OnClickBtn()
        {
            string missionKey = ActivityDataMgr.GetWheelActivityData().GetRemoteReward(m_Conf.id);
            // These checks repeat the rules behind the button's look, so a tap is refused before
            // any server call.
            if (string.IsNullOrEmpty(missionKey))
            {
                return;
            }

            if (m_Data == null || m_Data.piece < m_Conf.pieceNum)
            {
                return;
            }
            CreditServerMgr.S.HandleActivityStatus(missionKey, dataReceive =>
            {
                // A second tap before the reply finds the set already paid out by the first.
                if (m_Data.piece < m_Conf.pieceNum)
                {
                    return;
                }
                if (dataReceive != null && dataReceive.code == (int)CreditResponseDataCode.CODE_OK)
                {
                    DataAnalysisMgr.S.CustomEvent("activity_redeem_reward", m_Conf.dotName);
                    // A count of zero and a failed reply both show the same sold-out message.
                    if (dataReceive.data.rest_claim_number > 0)
                    {
                        DataAnalysisMgr.S.CustomEvent("activity_redeem_reward_get", m_Conf.dotName);
                        if (m_Conf.pieceID == 7)
                        {
                            // Pieces are reset for every reward with piece id 7. Only config ids 7
                            // and 8 also submit a mission and show the success message.
                            ActivityDataMgr.GetWheelActivityData().GetDataByID(m_Conf.pieceID).SetPiece(0);
                            if (m_Conf.id == 7)
                            {
                                CreditServerMgr.S.MissionSubmit("activity_coin_1_1204", 0, 0, 1);
                                FloatMessage.S.ShowMsg("兑换成功");
                            }
                            else if (m_Conf.id == 8)
                            {
                                CreditServerMgr.S.MissionSubmit("activity_coin_2_1204", 0, 0, 1);
                                FloatMessage.S.ShowMsg("兑换成功");
                            }
                        }
                        else
                        {
                            // The pieces are left unchanged here. The address panel receives this
                            // row's config.
                            UIMgr.S.OpenTopPanel(WheelActUIID.AddressPanel, null, m_Conf);
                        }
                    }
                    else
                    {
                        FloatMessage.S.ShowMsg("已被抢兑一空，下次早点兑换");
                    }
                }
                else
                {
                    FloatMessage.S.ShowMsg("已被抢兑一空，下次早点兑换");
                }
            }
            );
        }
    }
}
