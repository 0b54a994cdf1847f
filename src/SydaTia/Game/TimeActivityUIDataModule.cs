using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class TimeActivityUIDataModule : MonoBehaviour
    {
        public static void RegisterAllPanel()
        {
            // The time activity panels are loaded from plain resource paths below the TimeActivity
            // folder.
            UIDataTable.SetABMode(false);
            UIDataTable.AddPanelData<TimeActUIID>(TimeActUIID.EnterPanel, path: "TimeActivity/TimeActivityEnterPanel");
            UIDataTable.AddPanelData<TimeActUIID>(TimeActUIID.PlayPanel, path: "TimeActivity/TimeActivityPlayPanel");
            UIDataTable.AddPanelData<TimeActUIID>(TimeActUIID.RewardPanel, path: "TimeActivity/TimeActivityRewardPanel");
        }
    }
}
