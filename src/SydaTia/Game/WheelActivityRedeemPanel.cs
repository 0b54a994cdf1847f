/*
 * Redeem screen with one list cell per reward table row, each rendered by WheelRedeemItem from its
 * index. On open the panel applies the remote title image and background color, subscribes to the
 * add-item activity event so the list count is set again when pieces change, and refreshes once
 * straight away. Closing goes through the hide animation, and the event subscription is paired
 * with the UnRegisterAllEvent call in OnClose.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Ixberex;
using UnityEngine.EventSystems;

namespace SydaTia.Game
{
    public class WheelActivityRedeemPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Image m_ImgBg;

        [SerializeField]
        private Image m_ImgTitle;

        [SerializeField]
        private IUListView m_ListView;

        [SerializeField]
        private UnityEngine.UI.Button m_BtnClose;

        [SerializeField]
        private Text m_TxtRedeemTime;


        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnClose.onClick.AddListener(() =>
            {
                CloseSelf();
            });
            m_ListView.SetCellRenderer(OnCellRenderer);
            // Set only once, at UI init, from the activity end time; later opens do not change it.
            m_TxtRedeemTime.text = string.Format("兑奖时间:{0}-{0}", ActivityDataMgr.GetWheelActivityData().GetEndTime());
        }

        protected override void OnOpen()
        {
            base.OnOpen();
            TSingleton<CacheImageMgr>.S.SetCDNIcon(m_ImgTitle, TSingleton<CreditRemoteConfMgr>.S.CDNHandler.CDNConf.act_redeem_title, false);
            m_ImgBg.color = GameExtensions.HexToColor(TSingleton<CreditRemoteConfMgr>.S.CDNHandler.CDNConf.act_bgColor);

            // Registered on every open; opens and closes must stay paired with the
            // UnRegisterAllEvent call in OnClose.
            TSingleton<Ixberex.EventSystem>.S.Register<ActivityEventID>(ActivityEventID.OnAddWheelActivityItem, RefreshData);
            RefreshData(0,"");
        }

        protected override void OnClose()
        {
            base.OnClose();

            UnRegisterAllEvent();
        }

        /// <summary>
        /// Ignores its arguments and sets the list count to the reward table size each time.
        /// </summary>
        private void RefreshData(int key,params System.Object[] args)
        {
            m_ListView.SetDataCount(TDWheelActivityRewardTable.count);
        }

        /// <summary>
        /// The panel is closed only after the hide animation has finished.
        /// </summary>
        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }

        private void OnCellRenderer(Transform root, int index)
        {
            root.GetComponent<WheelRedeemItem>().SetData(index);
        }

        private void CloseSelf()
        {
            HideSelfWithAnim();
        }

        public override BackKeyCodeResult OnBackKeyDown()
        {
            CloseSelf();
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
    }
}
