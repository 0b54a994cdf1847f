/*
 * Shows redeem records in a scrolling list. On open the panel reads the record list from the wheel
 * activity data and renders each cell through WheelActivityRecordItem in alternating row colors;
 * rows past the end of the data appear as empty stripes. Close and back both play the hide
 * animation, and the panel is closed only when that animation completes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Ixberex;
using UnityEngine.EventSystems;
using QuickEngine.Extensions;

namespace SydaTia.Game
{
    public class WheelActivityRecordItem : UListItemView
    {
        [SerializeField]
        private Image m_ImgBg;

        [SerializeField]
        private Text m_TxtName;

        [SerializeField]
        private Text m_TxtTime;

        public void SetData(int index, WheelActivityRedeemData data)
        {
            // Even rows use the lighter color and odd rows the darker one, so the striping
            // continues through the blank rows.
            m_ImgBg.color = index % 2 == 0 ? ColorExtensions.ColorFrom256(252, 239, 218) : ColorExtensions.ColorFrom256(249, 217, 171);
            m_TxtName.gameObject.SetActive(data != null);
            m_TxtTime.gameObject.SetActive(data != null);
            if (data != null)
            {
                // The record id is looked up in the reward table for the name; the time is a
                // timestamp shown as a short date.
                m_TxtName.text = TDWheelActivityRewardTable.GetData(data.id).name + " 碎片";

                m_TxtTime.text = data.time.GetTimeFromTimestamp().ToShortDateString();
            }
        }
    }
    public class WheelActivityRecordPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Button m_BtnClose;

        [SerializeField]
        private GameObject m_ObjNoReward;

        [SerializeField]
        private USimpleDiffSizeListView m_ListView;
        private List<WheelActivityRedeemData> m_LstData;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnClose.onClick.AddListener(() =>
            {
                HideSelfWithAnim();
            });
            m_ListView.SetCellRenderer(OnCellRenderer);
        }

        protected override void OnOpen()
        {
            base.OnOpen();
            m_LstData = ActivityDataMgr.GetWheelActivityData().lstRedeemData;
            // The count is ten rows more than the data: 3 records give 13 cells, and
            // OnCellRenderer passes null for the last 10, which renders them blank.
            m_ListView.SetDataCount(m_LstData.Count + 10);
            // The no-reward marker shows only when there are no records, even though blank rows
            // still fill the list.
            m_ObjNoReward.SetActive(m_LstData.Count <= 0);
            m_ListView.MoveToTarget(1);
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }
        protected override void OnClose()
        {
            base.OnClose();
        }
        private void OnCellRenderer(Transform root, int index)
        {
            // An index past the end of the list passes null, which hides both texts in the row.
            root.GetComponent<WheelActivityRecordItem>().SetData(index, index < m_LstData.Count ? m_LstData[index] : null);
        }

        public override BackKeyCodeResult OnBackKeyDown()
        {
            HideSelfWithAnim();
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
    }
}
