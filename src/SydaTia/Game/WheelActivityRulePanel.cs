/*
 * A rule popup that fills its text template with the wheel activity's start and end dates. It
 * closes itself only after its hide animation finishes.
 */
using System.Collections.Generic;
using Ixberex;
using UnityEngine.UI;
using UnityEngine;
using System;

namespace SydaTia.Game
{
    public class WheelActivityRulePanel : AbstractAnimPanel
    {
        [SerializeField]
        private Button m_BtnClose;

        [SerializeField]
        private Text m_TxtRule;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnClose.onClick.AddListener(() =>
            {
                HideSelfWithAnim();
            });
        }
        protected override void OnOpen()
        {
            base.OnOpen();

            // Dates are stored as year-month-day and split on '-' into three ints, which go into
            // DateTime in that order.
            List<int> starts = Helper.String2ListInt(ActivityDataMgr.GetWheelActivityData().startTime, "-");
            DateTime start = new DateTime(starts[0], starts[1], starts[2]);
            List<int> ends = Helper.String2ListInt(ActivityDataMgr.GetWheelActivityData().endTime, "-");
            DateTime end = new DateTime(ends[0], ends[1], ends[2]);
            // Placeholders {0} to {5} take the start year, month and day, then the end year, month
            // and day. Months and days are padded to two digits, so 3 becomes "03".
            m_TxtRule.text = string.Format(m_TxtRule.text, start.Year, start.Month.ToString().PadLeft(2, '0'), start.Day.ToString().PadLeft(2, '0'), end.Year, end.Month.ToString().PadLeft(2, '0'), end.Day.ToString().PadLeft(2, '0'));
        }
        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            // Closing waits for the animation to finish. Both the close button and the back key
            // reach this through HideSelfWithAnim.
            CloseSelfPanel();
        }

        protected override void OnClose()
        {
            base.OnClose();
        }

        public override BackKeyCodeResult OnBackKeyDown()
        {
            // The back key starts the animated hide and is not passed on to other handlers.
            HideSelfWithAnim();
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
    }
}
