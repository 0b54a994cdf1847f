/*
 * Shows the player's share of the jackpot pool and submits that share as a mission reward when the
 * popup closes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using SydaTia.Game;

namespace Ixberex
{
	public class CreditJackpotPopPanel : AbstractPanel
	{
		[SerializeField] private Button m_BtnBack;
		[SerializeField] private Text m_TxtPt;
		[SerializeField] private Text m_TxtMan;
		[SerializeField] private Text m_TxtReward;
		private int m_Reward;

		protected override void OnUIInit()
		{
			m_BtnBack.onClick.AddListener(OnClickBack);
		}

		protected override void OnPanelOpen(params object[] args)
		{
			OpenDependPanel<EngineUI>((int)EngineUI.MaskPanel);
			// The reward is reset on each open, so a popup without two arguments submits nothing.
			m_Reward = 0;
			if (args != null && args.Length > 1)
			{
				int pool = int.Parse(args[0].ToString());
				float count = float.Parse(args[1].ToString());
				// Counts under 1 become 1, so the division never divides by zero. A fractional
				// count is truncated: pool 1000 with count 3.5 gives 3 participants and a reward
				// of 333.
				if(count < 1)
				{
					count = 1;
				}
				int participators = (int)count;
				// The player's share of the pool.
				m_Reward = pool / participators;

				m_TxtPt.text = pool.ToString ();
				m_TxtMan.text = participators.ToString ();
				m_TxtReward.text = m_Reward.ToString ();
			}
		}

		private void OnClickBack()
		{
			if(m_Reward > 0)
			{
				TSingleton<CreditServerMgr>.S.MissionSubmit ("daily_bigbonus", m_Reward, 0, 1);
			}
			CloseSelfPanel ();
		}
	}
}
