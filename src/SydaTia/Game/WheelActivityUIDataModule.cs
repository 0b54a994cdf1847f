/*
 * Registers the wheel activity's panels with UIDataTable, mapping each WheelActUIID to a prefab
 * path under WheelActivity/ so panels can be opened by ID. WheelActivityModule.Init calls it, and
 * it must run before any of these panels opens.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class WheelActivityUIDataModule : MonoBehaviour
    {
        public static void RegisterAllPanel()
        {
            // The table mode is set to false first, so every registration below is made under that
            // setting.
            UIDataTable.SetABMode(false);
            UIDataTable.AddPanelData<WheelActUIID>(WheelActUIID.ActivityPanel, path: "WheelActivity/WheelActivityPanel");
            UIDataTable.AddPanelData<WheelActUIID>(WheelActUIID.RewardPanel, path: "WheelActivity/WheelActivityRewardPanel");
            UIDataTable.AddPanelData<WheelActUIID>(WheelActUIID.ExitPanel, path: "WheelActivity/WheelActivityExitPanel");
            UIDataTable.AddPanelData<WheelActUIID>(WheelActUIID.PlayPanel, path: "WheelActivity/WheelActivityPlayPanel");
            UIDataTable.AddPanelData<WheelActUIID>(WheelActUIID.PlayRewardPanel, path: "WheelActivity/WheelActivityPlayRewardPanel");
            UIDataTable.AddPanelData<WheelActUIID>(WheelActUIID.EnterPanel, path: "WheelActivity/WheelActivityEnterPanel");
            UIDataTable.AddPanelData<WheelActUIID>(WheelActUIID.ActivityRulePanel, path: "WheelActivity/WheelActivityRulePanel");
            UIDataTable.AddPanelData<WheelActUIID>(WheelActUIID.ActivityRecordPanel, path: "WheelActivity/WheelActivityRecordPanel");
            UIDataTable.AddPanelData<WheelActUIID>(WheelActUIID.ActivityRedeemPanel, path: "WheelActivity/WheelActivityRedeemPanel");
            UIDataTable.AddPanelData<WheelActUIID>(WheelActUIID.AddressPanel, path: "WheelActivity/WheelActivityAddressPanel");
        }
    }
}
