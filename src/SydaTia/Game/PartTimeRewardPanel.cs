/*
 * Reward popup for a part-time job. It shows the amount and currency from the open arguments and
 * places a mixed ad view at the top. It offers a video-ad button that grants the reward through
 * the double-reward path before closing. The close button is a TimeClose that receives the panel's
 * open and close calls.
 */
using Ixberex;
using UnityEngine;
using UnityEngine.UI;
using TaurusXAdSdk.Api;
namespace SydaTia.Game
{
	public class PartTimeRewardPanel : AbstractPanel
	{

        //点击按钮
        [SerializeField] TimeClose m_BtnClose;
        [SerializeField] Transform m_FrameRoot;
        [SerializeField] Button m_BtnDouble;
		[SerializeField] AdMixViewView m_ADView;
		[SerializeField] Text m_TxtReward;
		[SerializeField] Text m_TxtDoubleBtn;

		[SerializeField] Image m_ImgTitleCoin;
		[SerializeField] Image m_ImgTitleGas;

        PropertyType m_PropertyType;
        int m_RewardCount = 0;
        string m_MessionId;
        protected override void OnUIInit()
        {
            m_BtnClose.Btn.onClick.AddListener(OnClickClose);
            m_BtnDouble.onClick.AddListener(OnClickDouble);
			m_ADView.BindAdInterface("TimeEnterMixView");
		}

        protected override void OnPanelOpen(params object[] args)
        {
            if (args == null || args.Length < 0)
                return;
			// The ad's vertical offset is the absolute anchored y of the ad view. For example,
			// -150 becomes 150 from the top.
			int h = (int)Mathf.Abs(m_ADView.GetComponent<RectTransform>().anchoredPosition.y);
			m_ADView.ShowAd(0,h, TaurusXAdSdk.Api.AdPosition.Top);
			// The args are expected as [0] PropertyType, [1] an int count and [2] a mission id. A
			// null id becomes an empty string.
			m_PropertyType = (PropertyType)args[0];
			m_RewardCount = (int)args[1];
			m_ImgTitleCoin.gameObject.SetActive(m_PropertyType == PropertyType.Coin);
			m_ImgTitleGas.gameObject.SetActive(m_PropertyType == PropertyType.Gas);
            m_MessionId = (args[2] == null) ? "" : args[2].ToString();

			// Coin is labelled "元宝" and every other type "铜钱", matching the title image toggled
			// above.
			m_TxtDoubleBtn.text =string.Format("看视频{0}X2",m_PropertyType == PropertyType.Coin ? "元宝" : "铜钱");
			m_TxtReward.text = string.Format("恭喜获得{0}{1}", BigIntToShortHelper.BigToShortString(m_RewardCount), m_PropertyType == PropertyType.Coin ? "元宝" : "铜钱");
        }

        private void GetDoubleReward()
        {
            // Coin rewards go to the server as a mission submit with the mission id. Any other
            // type is added locally as gas.
            if(m_PropertyType == PropertyType.Coin)
			{
				TSingleton<CreditServerMgr>.S.MissionSubmit(m_MessionId,m_RewardCount, 0, 1);
			}
			else 
			{
				PlayerInfoMgr.AddGas(m_RewardCount);
			}
        }

        protected override void OnOpen()
        {
            m_BtnClose.OnOpen();
        }

        protected override void OnClose()
        {
			m_ADView.HideAd();
            m_BtnClose.OnClose();
		}

        #region 按钮ONCLICK

        private void OnClickClose()
        {
            CloseSelfPanel();
		}

        private void OnClickDouble()
		{
            // The callback ignores isclick: once it runs, the event is logged, the reward is
            // granted and the panel closes.
            GameExtensions.PlayAd("PartTimeReward", (isclick) => {
                TMonoSingleton<Ixberex.DataAnalysisMgr>.S.CustomEvent("time_Part_double_video", null);

                GetDoubleReward();
                OnClickClose();
            }, "Reward0");
		}

		#endregion
		public override BackKeyCodeResult OnBackKeyDown()
        {
            // The back key is consumed without closing, so only the buttons dismiss this panel.
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
	}
}
