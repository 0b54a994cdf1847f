/*
 * Builds the daily task list: one cloned item per recorder from the daily map, bound to that
 * recorder, with redraws on task-checked and reward-verified events.
 */
using UnityEngine;

namespace Ixberex
{
    public class CreditDailyTaskGroup : CreditTaskGroupBase
    {
        public override void InitItems(AbstractPanel panel)
        {
            panel.RegisterEvent<CreditEventID>(CreditEventID.OnCreditTaskRewardVerified, UpdateItems);
            panel.RegisterEvent<CreditEventID>(CreditEventID.OnCreditTaskChecked, UpdateItems);
            int index = 0;
            // Items follow the map's enumeration order; index counts from 0 and is the slot
            // UpdateItems later passes again.
            foreach (var task in DataClassHandler<CreditLocalData>.data.taskData.GetDailyMap().Values)
            {
                var item = Instantiate(m_ItemBase.gameObject);
                item.transform.parent = m_Scroll.content;
                item.transform.ResetTrans();
                m_ObjItems.Add(item);
                item.GetComponent<CreditTaskItemBase>().UpdateItem(panel, task, index);
                index++;
            }
            base.InitItems(panel);
        }
    }
}
