/*
 * Keeps the saved state of the part-time activities: a list that is saved and loaded, plus an
 * id-keyed dictionary built lazily from that list. After load, InitAll walks the activity table,
 * adds an item for each config id not yet saved and rebinds the config on saved ones, so running
 * state survives table changes. Each item is running or idle and has an end stamp set from server
 * time plus the config's time. Every change calls SetDataDirty, which feeds the static recorder
 * owned by PartTimeDataMgr.
 */
using System.Collections.Generic;
using Ixberex;
using QuickEngine.Extensions;

namespace SydaTia.Game
{
    public class PartTimeData : IDataClass
    {
        /// <summary>
        /// This list is the saved form. The dictionary is rebuilt from it, so a new item must be
        /// added to both, as InitAll does.
        /// </summary>
        public List<PartItemData> m_LstPartItemData;

        /// <summary>
        /// Not saved. It is filled on the first call to GetDicItemData and then reused.
        /// </summary>
        private Dictionary<int, PartItemData> m_DicPartItemData;

        /// <summary>
        /// Attaches the manager's shared recorder, so InitAll can hand the same m_Recorder to each
        /// new item.
        /// </summary>
        public PartTimeData()
        {
            SetDirtyRecorder(PartTimeDataMgr.dataDirtyRecorder);
        }

        public override void InitWithEmptyData()
        {
            m_LstPartItemData = new List<PartItemData>();
        }

        public override void OnDataLoadFinish()
        {
            // A load with no saved list gets an empty one, so the Add calls in InitAll have a list
            // to work on.
            if (m_LstPartItemData == null)
            {
                InitWithEmptyData();
            }

            InitAll();
        }

        public void InitAll()
        {
            for (int i = 0; i < TDPartTimeActivityTable.count; i++)
            {
                TDPartTimeActivity conf = TDPartTimeActivityTable.dataList[i];
                // A config id already in the dictionary only gets its config rebound, which keeps
                // its running flag, end stamp and reward shown. Saved ids that no longer appear in
                // the table stay in both collections.
                if (!GetDicItemData().ContainsKey(conf.id))
                {
                    PartItemData itemData = new PartItemData();
                    itemData.SetDirtyRecorder(m_Recorder);
                    itemData.BindConf(conf);
                    GetDicItemData().TryAddKey(itemData.m_Id, itemData);
                    m_LstPartItemData.Add(itemData);
                    SetDataDirty();
                }
                else
                {
                    GetDicItemData()[conf.id].BindConf(conf);
                }
            }
            // Marks the data dirty once more even when no item was added.
            SetDataDirty();
        }

        public Dictionary<int, PartItemData> GetDicItemData()
        {
            if(m_DicPartItemData == null)
            {
                m_DicPartItemData = new Dictionary<int, PartItemData>();
                // Guards the case where the dictionary is read before OnDataLoadFinish has created
                // the list.
                if(m_LstPartItemData == null)
                {
                    m_LstPartItemData = new List<PartItemData>();
                }
                for (int i = 0; i < m_LstPartItemData.Count; i++)
                {
                    // Loaded items get the shared recorder here so that their later SetDataDirty
                    // calls reach it.
                    m_LstPartItemData[i].SetDirtyRecorder(m_Recorder);
                    // Saved ids must be unique, because Dictionary.Add throws on a repeated key.
                    m_DicPartItemData.Add(m_LstPartItemData[i].m_Id, m_LstPartItemData[i]);
                }
            }
            return m_DicPartItemData;
        }

        /// <summary>
        /// Returns the id of the first running item found, or -1 if none is running. If several are
        /// running, dictionary order decides which one is returned.
        /// </summary>
        public int IsExistExcute()
        {
            int id = -1;
            foreach(PartItemData item in GetDicItemData().Values)
            {
                if(item.m_IsExecuting)
                {
                    id = item.m_Id;
                    break;
                }
            }
            return id;
        }
        /// <summary>
        /// Same scan as IsExistExcute, but it looks for the first running item whose time has run
        /// out. Returns -1 if there is none.
        /// </summary>
        public int GetCanGiveRewardId()
        {
            int id = -1;
            foreach (PartItemData item in GetDicItemData().Values)
            {
                if (item.IsGiveReward())
                {
                    id = item.m_Id;
                    break;
                }
            }
            return id;
        }

    }
    public class PartItemData : DataDirtyHandler
    {
        public int m_Id;
        public bool m_IsExecuting = false;
        /// <summary>
        /// Stored as a string and read with long.Parse. It stays "0" until the item is started.
        /// </summary>
        public string m_EndTimeStamp = "0";
        /// <summary>
        /// -1 means not set yet. BindConf copies the config reward only while the value is
        /// negative, so a value from SetShowReward survives rebinding.
        /// </summary>
        public int m_ShowReward = -1;

        TDPartTimeActivity m_Conf;

        public TDPartTimeActivity GetConf()
        {
            return m_Conf;
        }

        public void BindConf(TDPartTimeActivity conf)
        {
            m_Conf = conf;
            m_Id = m_Conf.id;
            if (m_ShowReward < 0)
            {
                m_ShowReward = m_Conf.reward;
            }
            SetDataDirty();
        }

        public void SetShowReward(int reward)
        {
            m_ShowReward = reward;
            SetDataDirty();
        }

        public bool IsGiveReward()
        {
          // True once the remaining difference is zero or below. For example, end 1000 and now
          // 1000 gives 0, which counts as finished.
          return m_IsExecuting && !(long.Parse(m_EndTimeStamp) - long.Parse(TSingleton<HttpTime>.S.TimeStamp()) > 0);
        }

        public int Offset()
        {
            // Remaining time, which turns negative after the end. The long result is cast to int.
            return (int)(long.Parse(m_EndTimeStamp) - long.Parse(TSingleton<HttpTime>.S.TimeStamp()));
        }

        public void SetIsExecuting(bool execut)
        {
            m_IsExecuting = execut;
            if(m_IsExecuting)
            {
                // With now 5000 and config time 600, the stored end is "5600". Stopping an item
                // leaves the old end stamp in place.
                m_EndTimeStamp = (long.Parse(TSingleton<HttpTime>.S.TimeStamp()) + GetConf().time).ToString();
            }
            SetDataDirty();
        }

    }
}
