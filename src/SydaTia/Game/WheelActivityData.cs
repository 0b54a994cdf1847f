/*
 * Holds the saved state of the wheel activity: a daily spin counter against a maximum of 12, owned
 * items with piece counts, redeem records, and reward settings parsed from a remote key string.
 * Items live in a list for saving plus a lazily built id dictionary for lookups. Changes mark data
 * dirty on ActivityDataMgr's shared recorder. A new remote activity key replaces the time window,
 * clears the counter, items and redeems, and broadcasts OnResetActivity.
 */
using System.Collections.Generic;
using System.Linq;
using Ixberex;
using UnityEngine;
using LitJson;

namespace SydaTia.Game
{

    public class WheelActivityData : BaseActivityData
    {
        private int MAXCOUNT = 12;

        /// <summary>
        /// Compared with the key in the remote string; only a different key triggers a reset.
        /// </summary>
        public string atciviyKey = "20191205";

        public List<WheelActivityItemData> lstItemData = new List<WheelActivityItemData>();
        public List<WheelActivityRedeemData> lstRedeemData = new List<WheelActivityRedeemData>();
        /// <summary>
        /// Spins used today, cleared by ResetDailyData.
        /// </summary>
        public int count;

        private Dictionary<int, WheelActivityItemData> m_MapItemData;
        private int m_Index;
        private List<RemoteRewardData> m_lstRemoteReward = new List<RemoteRewardData>();
        public WheelActivityData()
        {
            SetDirtyRecorder(ActivityDataMgr.dataDirtyRecorder);
        }

        public override void InitWithEmptyData()
        {
            startTime = "2019-12-10";
            endTime = "2019-12-15";
            lstItemData.Clear();
        }

        public override void OnDataLoadFinish()
        {
            CheckTime();
        }

        public override void ResetDailyData()
        {
            count = 0;
            SetDataDirty();
        }

        public override void ResetActivityData()
        {
            lstItemData.Clear();
            m_MapItemData = null;
            lstRedeemData.Clear();
            SetDataDirty();
        }

        public void CheckKey(string remoteKey)
        {
            // Expected layout is key|start|end|rewards|index. Rewards are separated by ! and each
            // is id-missionKey-userKey; for example, "K|s|e|1-a-u!2-b-v|3" yields two rewards and
            // index 3. Fewer than 5 fields leaves all state untouched. A non-numeric id or index
            // makes int.Parse throw, and an entry with fewer than three parts throws on indexing.
            List<string> fields = Helper.String2ListString(remoteKey, "|");
            if (fields.Count < 5)
            {
                return;
            }

            // Rewards and index are replaced on every call with at least 5 fields, even when the
            // activity key is unchanged.
            m_lstRemoteReward.Clear();
            List<string> rewards = Helper.String2ListString(fields[3], "!");
            for (int i = 0; i< rewards.Count; i++)
            {
                List<string> tempstrs = Helper.String2ListString(rewards[i], "-");
                RemoteRewardData data = new RemoteRewardData();
                data.id = int.Parse(tempstrs[0]);
                data.missionKey = tempstrs[1];
                data.userKey = tempstrs[2];
                m_lstRemoteReward.Add(data);
            }

            m_Index = int.Parse(fields[4]);

            string activityKey = fields[0];
            if (string.Equals(activityKey, this.atciviyKey)) { return; }
            this.atciviyKey = activityKey;
            this.startTime = fields[1];
            this.endTime = fields[2];
            // The new window is checked before the counters and lists are cleared and the reset is
            // broadcast.
            CheckTime();
            ResetDailyData();
            ResetActivityData();
            SetDataDirty();
            Debug.LogError("RemoteResetActivity");
            TSingleton<EventSystem>.S.Send(EventID.OnResetActivity);
        }

        public string GetRemoteReward(int id)
        {
            for (int i = 0; i < m_lstRemoteReward.Count; i++)
            {
                if (m_lstRemoteReward[i].id == id)
                {
                    return m_lstRemoteReward[i].missionKey;
                }
            }
            // An unknown id returns an empty mission key.
            return "";
        }

        public int GetRemoteIndex()
        {
            return m_Index;
        }

        public void AddCount()
        {
            this.count++;
            SetDataDirty();
        }

        public int GetMaxCount()
        {
            return MAXCOUNT;
        }

        public void AddItem(int id,int num = 1)
        {
            WheelActivityItemData data;
            // MapItemData() runs before the dictionary is used below, because the field can be
            // null after a reset.
            if (MapItemData().TryGetValue(id,out data))
            {
                data.AddPiece(num);
            }
            else
            {
                data = new WheelActivityItemData();
                data.SetDirtyRecorder(ActivityDataMgr.dataDirtyRecorder);
                data.id = id;
                data.SetPiece(num);
                lstItemData.Add(data);
                // The list and dictionary hold the same object, so later AddPiece calls show up in
                // both.
                m_MapItemData.Add(id, data);
            }
            TSingleton<EventSystem>.S.Send(ActivityEventID.OnAddWheelActivityItem, id);
            SetDataDirty();
        }

        public Dictionary<int, WheelActivityItemData> MapItemData()
        {
            // Built lazily from the saved list, and again after ResetActivityData clears it.
            if (m_MapItemData == null)
            {
                m_MapItemData = new Dictionary<int, WheelActivityItemData>();
                // Dictionary.Add throws if the saved list holds the same id twice.
                lstItemData.ForEach(p => m_MapItemData.Add(p.id, p));
            }
            return m_MapItemData;
        }

        public WheelActivityItemData GetDataByID(int id)
        {
            WheelActivityItemData data;
            if (MapItemData().TryGetValue(id, out data))
            {
                return data;
            }
            return null;
        }

        public int GetRemainCount()
        {
            // AddCount has no cap, so this goes negative if the counter passes MAXCOUNT.
            return MAXCOUNT - count;
        }

        public void AddRedeemItemData(int id,string time)
        {
            WheelActivityRedeemData data = new WheelActivityRedeemData();
            data.id = id;
            data.time = time;
            data.SetDirtyRecorder(ActivityDataMgr.dataDirtyRecorder);
            lstRedeemData.Add(data);
        }
    }


    /// <summary>
    /// One wheel item and its piece count. Both setters mark it dirty, and SetPiece also sends the
    /// add-item event for this id.
    /// </summary>
    public class WheelActivityItemData : DataDirtyHandler
    {
        public int id;
        public int piece;

        public void AddPiece(int num = 1)
        {
            this.piece += num;
            SetDataDirty();
        }

        public void SetPiece(int num)
        {
            this.piece = num;
            SetDataDirty();
            Ixberex.TSingleton<Ixberex.EventSystem>.S.Send(ActivityEventID.OnAddWheelActivityItem, id);
        }
    }

    public class WheelActivityRedeemData:DataDirtyHandler
    {
        public int id;
        public string time;
    }

    /// <summary>
    /// One entry from the remote rewards field, found by id in GetRemoteReward.
    /// </summary>
    public class RemoteRewardData
    {
        public int id;
        public string missionKey;
        public string userKey;
    }
}
