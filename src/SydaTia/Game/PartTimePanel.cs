/*
 * Panel for the part-time job. It shows either an idle view or a working view with a countdown, a
 * progress bar and job-specific backgrounds. UpdateItems reads PartTimeData for the job in
 * progress, sets the layout and starts a one-second Timer that redraws the remaining time. At zero
 * it sends PartItemChange. Only one timer id is held, so CancleCD runs before a new countdown
 * starts and on close.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
	public class PartTimePanel : AbstractAnimPanel
	{
		//顶置按钮
		[SerializeField] Button m_BtnClose;

		//进度条
		[SerializeField] Image m_ImgProgress;

		//背景
		[SerializeField] Image m_ImgBg;
		[SerializeField] Image m_ImgBgHou;
		[SerializeField] Image m_ImgBgQian;
		[SerializeField] Image m_ImgBgPig;

		//显示标签
		[SerializeField] Text m_TxtTitle;
		[SerializeField] Text m_TxtCd;

		//物体相关
		[SerializeField] GameObject m_ObjDesc;
		[SerializeField] GameObject m_ObjCD;
		int m_CDTimerId = -1;
		int m_CDMaxTimes;
		//item列表群
		[SerializeField] PartTimeGroup m_PartTimeGroup;
		protected override void OnUIInit ()
		{
			m_BtnClose.onClick.AddListener (OnClickClose);
			m_PartTimeGroup.InitItems(this);
		}

		protected override void OnPanelOpen (params object[] args)
		{
			if (args == null || args.Length < 0)
				return;
			// The zero key and argument match the event-handler signature; both are ignored.
			m_PartTimeGroup.UpdateItems(0, 0);
			//背景猪
			uint level = DataClassHandler<PlayerInfoData>.data.maxLevel;
			// The level is padded to two digits, so level 7 loads sprite "Pig_07".
			var spritename = string.Format("Pig_{0}",level.ToString("00"));
            m_ImgBgPig.sprite = TMonoSingleton<GameplayMgr>.S.ResLoader.FindSprite("PigsSpritesData", spritename);
            m_ImgBgPig.SetNativeSize();

            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("parttime_panel_open", "by_main_panel_enter");
		}

		public void UpdateItems(int key, params object[] parm)
		{
			// Stops any earlier countdown so two timers never write to the same text.
			CancleCD();
			var executeKey = DataClassHandler<PartTimeData>.data.IsExistExcute();
			// A negative key means no job is in progress. Offset is the remaining seconds, and a
			// job with offset 0 or less is shown as idle.
			var offset = (executeKey >= 0) ? DataClassHandler<PartTimeData>.data.GetDicItemData()[executeKey].Offset() : 0;
			if(executeKey >= 0 && offset > 0)
			{
				m_ObjDesc.SetActive(false);
				m_ObjCD.SetActive(true);
				m_TxtTitle.text = "工作中";
				// The job's full duration must be set before ShowCD, because it is the denominator
				// of the progress bar.
				m_CDMaxTimes = DataClassHandler<PartTimeData>.data.GetDicItemData()[executeKey].GetConf().time;
				ShowCD(offset);

                // Each tick passes the elapsed seconds, so the display shows the offset minus the
                // elapsed time. The returned id is kept so CancleCD can stop it.
                m_CDTimerId = TMonoSingleton<Timer>.S.Post2Really(
					(int elapsed) =>ShowCD(offset - elapsed),
					1,offset);
				var tableData = DataClassHandler<PartTimeData>.data.GetDicItemData()[executeKey].GetConf();
				SetBg(tableData.nameBg,tableData.nameQian,tableData.nameHou);
			}
			else
			{
				m_ObjDesc.SetActive(true);
				m_ObjCD.SetActive(false);
				m_TxtTitle.text = "空闲中";
				// The idle look uses fixed sprites, and the empty front layer hides the foreground
				// image.
				SetBg("DG_bg_changtai_9","","DG_bg_changtai_hou");
			}
		}

		private void SetBg(string bg,string bgqian,string bghou)
		{
            m_ImgBg.sprite = TMonoSingleton<GameplayMgr>.S.ResLoader.FindSprite("PartTimeSpritesData", bg);
            m_ImgBgHou.sprite = TMonoSingleton<GameplayMgr>.S.ResLoader.FindSprite("PartTimeSpritesData", bghou);
			m_ImgBgHou.SetNativeSize();
			// An empty front-layer name hides that image instead of looking up a sprite.
			if(!string.IsNullOrEmpty(bgqian))
			{
				m_ImgBgQian.gameObject.SetActive(true);
                m_ImgBgQian.sprite = TMonoSingleton<GameplayMgr>.S.ResLoader.FindSprite("PartTimeSpritesData", bgqian);
                m_ImgBgQian.SetNativeSize();
			}
			else
			{
				m_ImgBgQian.gameObject.SetActive(false);
			}
		}

		private void ShowCD(int time)
		{
			m_TxtCd.text = HttpTime.FormatTimeEx2(time);
            // The bar shows the remaining fraction, clamped to 0..1. For example, 30 of 120
            // seconds gives 0.25.
            m_ImgProgress.fillAmount = Mathf.Clamp01((float)time/(float)m_CDMaxTimes);
			// At zero the timer id is cleared and PartItemChange is sent, so listeners can refresh
			// the job state.
			if(time<=0)
			{
				m_CDTimerId = -1;
				TSingleton<EventSystem>.S.Send<PartTimeEventId> (PartTimeEventId.PartItemChange);
			}
		}

		private void CancleCD()
		{
			if(m_CDTimerId != -1)
			{
				TMonoSingleton<Timer>.S.Cancel(m_CDTimerId);
				m_CDTimerId = -1;
			}
		}

		private void OnClickClose()
		{
	        CancleCD();
			CloseSelfPanel ();
		}

		/// <summary>
		/// 处理返回键的动作
		/// </summary>
		public override BackKeyCodeResult OnBackKeyDown ()
		{
		    OnClickClose();
			// The panel closes and the back key is reported as handled, so it goes no further.
			return BackKeyCodeResult.PROCESS_AND_BLOCK;
		}

	}

}
