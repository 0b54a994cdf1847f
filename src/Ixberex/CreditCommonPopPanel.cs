/*
 * Shows a one-button message popup over a mask panel; the first open argument becomes the message,
 * and the back button closes the popup.
 */
using UnityEngine.UI;
using UnityEngine;

namespace Ixberex
{
	public class CreditCommonPopPanel : AbstractPanel
	{
        [SerializeField] private Text m_TxtWarning;
        [SerializeField] private Button m_BtnBack;

		protected override void OnUIInit()
		{
            m_BtnBack.onClick.AddListener(OnClickBack);
		}

		protected override void OnPanelOpen(params object[] args)
		{
			OpenDependPanel<EngineUI>((int)EngineUI.MaskPanel);
			if(args != null && args.Length > 0)
			{
				// An empty string shows the literal text "null". With no arguments, the previous
				// message stays.
				m_TxtWarning.text = string.IsNullOrEmpty(args[0].ToString())==true?"null":args[0].ToString();
			}
		}

		private void OnClickBack()
		{
			CloseSelfPanel ();
		}
	}
}
