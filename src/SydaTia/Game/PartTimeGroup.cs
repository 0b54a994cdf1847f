using System.Collections.Generic;
using UnityEngine;
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// The part-time job list of PartTimePanel: one item per job of the table, cloned from the
    /// template item beside them. A job whose time is up is paid when the list refreshes, and the
    /// reward popup opens.
    /// </summary>
    public class PartTimeGroup : MonoBehaviour
    {
        [SerializeField] PartTimeItem m_ItemBase;

        private List<PartTimeItem> m_LstItem = new List<PartTimeItem>();
        private PartTimePanel m_Panel;

        public void InitItems(AbstractPanel panel)
        {
            m_Panel = (PartTimePanel)panel;
            // Registered on the panel so the panel's event cleanup also removes it.
            panel.RegisterEvent<PartTimeEventId>(PartTimeEventId.PartItemChange, UpdateItems);
            for (int i = 0; i < TDPartTimeActivityTable.count; i++)
            {
                GameObject clone = Instantiate(m_ItemBase.gameObject);
                clone.transform.SetParent(m_ItemBase.transform.parent, false);
                PartTimeItem item = clone.GetComponent<PartTimeItem>();
                item.Init(DataClassHandler<PartTimeData>.data.GetDicItemData()[TDPartTimeActivityTable.dataList[i].id]);
                m_LstItem.Add(item);
            }
            // Hidden after cloning, so the clones keep their own active state.
            m_ItemBase.gameObject.SetActive(false);
        }

        /// <summary>
        /// Pays a job whose time is up, else refreshes the items and the panel's countdown.
        /// </summary>
        public void UpdateItems(int key = 0, params object[] args)
        {
            int rewardId = DataClassHandler<PartTimeData>.data.GetCanGiveRewardId();
            if (rewardId >= 0)
            {
                // The change event sent by GiveReward brings this list back here for the refresh.
                GiveReward(DataClassHandler<PartTimeData>.data.GetDicItemData()[rewardId]);
                return;
            }
            for (int i = 0; i < m_LstItem.Count; i++)
            {
                m_LstItem[i].UpdateItem();
            }
            m_Panel.UpdateItems(key, args);
        }

        /// <summary>
        /// Coins are submitted on the job's mission (TaskID) with the reward as bonus, gas is added
        /// here; the popup offers the double.
        /// </summary>
        private void GiveReward(PartItemData data)
        {
            data.SetIsExecuting(false);
            TDPartTimeActivity conf = data.GetConf();
            PropertyType type = (PropertyType)conf.rewardType;
            if (type == PropertyType.Coin)
            {
                TSingleton<CreditServerMgr>.S.MissionSubmit(conf.taskID, data.m_ShowReward, 0, 1);
            }
            else
            {
                PlayerInfoMgr.AddGas(data.m_ShowReward);
            }
            TMonoSingleton<UIMgr>.S.OpenTopPanel<PartTimeUIID>(PartTimeUIID.PartTimeRewardPanel, null, type, data.m_ShowReward, conf.taskID);
            TSingleton<EventSystem>.S.Send<PartTimeEventId>(PartTimeEventId.PartItemChange);
        }
    }
}
