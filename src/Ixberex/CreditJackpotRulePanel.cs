/*
 * Shows the jackpot rules over a mask panel, turning literal \n sequences and <br> tags in the
 * text into line breaks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SydaTia.Game;

namespace Ixberex
{
	public class CreditJackpotRulePanel : AbstractPanel
	{
		[SerializeField] private Button m_BtnBack;
		[SerializeField] private Text m_TxtRule;

		protected override void OnUIInit()
		{
			m_BtnBack.onClick.AddListener(OnClickBack);
		}

		protected override void OnPanelOpen(params object[] args)
		{
			OpenDependPanel<EngineUI> ((int)EngineUI.MaskPanel);
			// The replacement works on the text already shown, so opening the panel again leaves
			// it unchanged.
			m_TxtRule.text = m_TxtRule.text.Replace ("\\n", "\n");
			m_TxtRule.text = m_TxtRule.text.Replace ("<br>", "\n");
		}

		private void OnClickBack()
		{
			CloseSelfPanel ();
		}
	}
}
