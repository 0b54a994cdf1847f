using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Follows the reward popup: the reward whose double ad is playing, paid once the ad is
    /// watched, and whether the shown double was left untaken, which closing the popup answers
    /// with the full-screen mix view ad.
    /// </summary>
    public class GetPropertyMgr : TSingleton<GetPropertyMgr>
    {
        private IGetPropertyHolder m_Holder;
        private bool m_IsUnDouble;

        public void Init()
        {
            m_Holder = null;
            m_IsUnDouble = false;
        }

        /// <summary>
        /// True while the popup offers a double that was not taken.
        /// </summary>
        public void SetUnDoubleState(bool state)
        {
            m_IsUnDouble = state;
        }

        public void SetHolder(IGetPropertyHolder holder)
        {
            m_Holder = holder;
        }

        /// <summary>
        /// The double ad was watched: its reward is paid again, once.
        /// </summary>
        public void OnPropertyAdFinishSuccess(bool watched)
        {
            if (m_Holder != null)
            {
                IGetPropertyHolder holder = m_Holder;
                m_Holder = null;
                holder.OnDouble();
            }
        }

        public void ShowFullscreenViewAd()
        {
            if (!m_IsUnDouble)
            {
                return;
            }
            m_IsUnDouble = false;
            TMonoSingleton<UIMgr>.S.OpenTopPanel(CreditUI.CreditMixAdDisplayPanel, null, false);
        }
    }
}
