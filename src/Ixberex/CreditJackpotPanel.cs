/*
 * Runs the daily jackpot screen. It shows today's date, a participant count, the prize pool
 * derived from that count and the list of daily tasks, and it lets the player join by watching a
 * rewarded ad. On open it checks whether the player has already joined. It then shows either the
 * attend button with its warning or the joined marker. A successful ad starts the daily tasks and
 * switches the view to joined. Task-checked events refresh the task items, and closing destroys
 * them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using SydaTia.Game;
using System;

namespace Ixberex
{
	public class CreditJackpotPanel : AbstractPanel
	{
		[SerializeField] private Text m_TxtTime;
		[SerializeField] private Text m_TxtPrizeTokens;
		[SerializeField] private Text m_TxtAttenders;
		[SerializeField] private Text m_TxtWarning;
		[SerializeField] private Button m_BtnRule;
		[SerializeField] private Button m_BtnAttend;
		[SerializeField] private GameObject m_ObjAttended;
        [SerializeField] private Button m_BtnBack;
        [SerializeField] private CreditTaskItemBase m_ItemBase;
		[SerializeField] private ScrollRect m_Scroll;
		private List<GameObject> m_ObjItems = new List<GameObject>();

		protected override void OnUIInit()
		{
			m_BtnRule.onClick.AddListener(OnClickRule);
			m_BtnAttend.onClick.AddListener(OnClickAttend);
            m_BtnBack.onClick.AddListener(OnClickBack);

            m_BtnAttend.gameObject.SetActive(true);
			m_ObjAttended.SetActive (false);
		}

		protected override void OnPanelOpen(params object[] args)
		{
			TSingleton<CreditTaskMgr>.S.CheckAttended ();
			int participators = CalcParticipators ();
			// The pool is 30 per participant, so 1800 participants show 54000.
			m_TxtPrizeTokens.text = (participators * 30).ToString ();
			m_TxtAttenders.text = TDCreditLanguageTable.GetFormat ("divide_participants") + participators;
			m_TxtTime.text = DateTime.Today.ToShortDateString();
			// The attend button and warning show only while the player has not joined; the joined
			// marker shows only after joining.
			m_BtnAttend.gameObject.SetActive (!DataClassHandler<CreditLocalData>.data.taskData.isJoined);
			m_ObjAttended.SetActive (DataClassHandler<CreditLocalData>.data.taskData.isJoined);
			m_TxtWarning.gameObject.SetActive (!DataClassHandler<CreditLocalData>.data.taskData.isJoined);
			InitItems ();
			this.RegisterEvent (CreditEventID.OnCreditTaskChecked, UpdateItems);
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
			var list = DataClassHandler<CreditLocalData>.data.taskData.GetDailyMap ();
			// Every value of the daily map is cast to CreditDailyTaskRecorder, so an entry of
			// another type throws here.
			foreach (CreditDailyTaskRecorder task in list.Values)
			{
				var obj = Instantiate (m_ItemBase.gameObject);
				obj.transform.SetParent(m_Scroll.content);
				obj.transform.ResetTrans();
				m_ObjItems.Add (obj);
				obj.GetComponent<CreditTaskItemBase> ().UpdateItem (this, task, index);
				index++;
			}
			m_ItemBase.gameObject.SetActive (false);
		}

		private void UpdateItems(int key, params object[] args)
		{
			for(int i=0; i<m_ObjItems.Count; i++)
			{
				m_ObjItems[i].GetComponent<CreditTaskItemBase> ().UpdateItem (this, i);
			}
		}

		// 计算参与人数
		public int CalcParticipators()
		{
			// The count grows with the time since midnight. At 02:00 that is 120 minutes, and a
			// factor of 15 from RandomHelper.Range(10, 20) gives 1800, which goes to
			// SetMaxAttenderNum. The value returned is attenderNum as it stands after that call.
			var timeSpan = DateTime.Now - DateTime.Today;
			DataClassHandler<CreditLocalData>.data.taskData.SetMaxAttenderNum((int)(timeSpan.TotalMinutes * RandomHelper.Range(10, 20)));
			return DataClassHandler<CreditLocalData>.data.taskData.attenderNum;
		}

		private void OnClickAttend()
		{
            AdDisplayer.Builder()
                .SetOnAdShowResultCallback(OnAdFinishedEvent)
                .SetForceShow(true)
                .SetPlacementID("MainReward")
                .Show("CreditJackpotReward");
		}

		private void OnAdFinishedEvent(bool isShowSuccess, bool isRewardSuccess, bool isClickAd, string rewardID)
		{
			// Nothing changes unless the ad both showed and granted its reward; a click alone does
			// not count.
			if(isShowSuccess && isRewardSuccess)
			{
				TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.CreditCommonPopPanel, null, TDCreditLanguageTable.GetFormat ("divide_join_succ"));	
                DataClassHandler<CreditLocalData>.data.taskData.StartTasks();
                m_BtnAttend.gameObject.SetActive(!DataClassHandler<CreditLocalData>.data.taskData.isJoined);
                m_ObjAttended.SetActive(DataClassHandler<CreditLocalData>.data.taskData.isJoined);
                m_TxtWarning.gameObject.SetActive(!DataClassHandler<CreditLocalData>.data.taskData.isJoined);
            }
		}

        private void OnClickBack()
        {
            CloseSelfPanel();
        }

        private void OnClickRule()
        {
			TMonoSingleton<UIMgr>.S.OpenTopPanel<CreditUI>(CreditUI.CreditJackpotRulePanel);	
        }
    }
}
