/*
 * Entry popup for the wheel activity. It shows the CDN entry image and, when either the enter
 * button or the center button is pressed during the activity period, opens the main activity panel
 * and closes itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Ixberex;
using UnityEngine.EventSystems;

namespace SydaTia.Game
{
    public class WheelActivityEnterPanel : AbstractPanel
    {
        [SerializeField]
        private Button m_BtnClose;

        [SerializeField]
        private Button m_BtnEnter;

        [SerializeField]
        private Button m_BtnCenter;

        [SerializeField]
        private CacheImage m_CacheEnterImg;


        protected override void OnUIInit()
        {
            m_BtnClose.onClick.AddListener(CloseSelfPanel);
            m_BtnEnter.onClick.AddListener(OnClickStart);
            m_BtnCenter.onClick.AddListener(OnClickStart);
        }
        protected override void OnOpen()
        {
            ActivityDataMgr.GetWheelActivityData().startTime.Substring(5).Replace('-', '.');
            ActivityDataMgr.GetWheelActivityData().GetEndTime().Substring(5).Replace('-', '.');

            m_CacheEnterImg.SetImage(TSingleton<CreditRemoteConfMgr>.S.CDNHandler.CDNConf.act_enter);
        }

        private void OnClickStart()
        {
            // Outside the activity period, the popup only closes and opens nothing.
            if (!ActivityDataMgr.GetWheelActivityData().IsDuring())
            {
                CloseSelfPanel();
                return;
            }
            TMonoSingleton<UIMgr>.S.OpenPanel(WheelActUIID.ActivityPanel);
            // The analytics event is sent after the open request and before this popup closes.
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("activity_enter", "ActivityEnterPanel");
            CloseSelfPanel();
        }
        public override BackKeyCodeResult OnBackKeyDown()
        {
            CloseSelfPanel();
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
    }
}
