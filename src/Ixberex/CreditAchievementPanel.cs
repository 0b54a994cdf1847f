/*
 * Lists achievements as a scrollable column of copies of a template item. On open, one copy is
 * made for each entry of the achievement map and given the panel, its task and its position. When
 * the achievement-checked event arrives, every copy is refreshed in place by its index. Closing
 * destroys the copies and empties the list, so each open builds a new set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;


namespace Ixberex
{
	public class CreditAchievementPanel : AbstractPanel
	{
        [SerializeField] private Text m_TxtTitle;
        [SerializeField] private Button m_BtnBack;
		[SerializeField] private CreditAchieveItemBase m_ItemBase;
        [SerializeField] private ScrollRect m_Scroll;

		private List<GameObject> m_ObjItems = new List<GameObject>();

		protected override void OnUIInit()
		{
            m_BtnBack.onClick.AddListener(OnClickBack);
		}

		protected override void OnPanelOpen(params object[] args)
		{
			this.RegisterEvent (CreditEventID.OnCreditAchievementChecked, UpdateItems);
			InitItems ();
		}
			
		protected override void OnClose()
		{
			base.OnClose ();
			m_ObjItems.ForEach(p => Destroy(p));
			m_ObjItems.Clear ();
		}

		private void InitItems()
		{
			int index = 0;
			var achieveMap = DataClassHandler<CreditLocalData>.data.achievementData.GetAchieveMap ();
			foreach (var task in achieveMap.Values)
			{
				var obj = Instantiate (m_ItemBase.gameObject);
				obj.transform.parent = m_Scroll.content;
				obj.transform.ResetTrans();
				m_ObjItems.Add (obj);
				obj.GetComponent<CreditAchieveItemBase> ().UpdateItem (this, task, index);
				index++;
			}
			// The template is hidden only after all copies have been made from it.
			m_ItemBase.gameObject.SetActive (false);
		}

		private void UpdateItems(int key, params object[] args)
		{
			for(int i=0; i<m_ObjItems.Count; i++)
			{
				m_ObjItems[i].GetComponent<CreditAchieveItemBase> ().UpdateItem (this, i);
			}
		}

		private void OnClickBack()
		{
			CloseSelfPanel ();
		}
	}
}
