/*
 * RegisterAllPanel maps each part-time panel id to its resource path in UIDataTable. It calls
 * SetABMode(false) before adding the entries.
 */
using Ixberex;
using UnityEngine;

namespace SydaTia.Game
{
    public class PartTimeUIDataModule : MonoBehaviour
    {
		public static void RegisterAllPanel()
		{
			UIDataTable.SetABMode(false);

			UIDataTable.AddPanelData(PartTimeUIID.PartTimePanel, null, "PartTimePanel/PartTimePanel");
			UIDataTable.AddPanelData(PartTimeUIID.PartTimeRewardPanel, null, "PartTimePanel/PartTimeRewardPanel");
        }
    }
}
