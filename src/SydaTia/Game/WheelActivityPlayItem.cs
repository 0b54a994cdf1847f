using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Ixberex;
using UnityEngine.EventSystems;

namespace SydaTia.Game
{
    /// <summary>
    /// One tappable bag in the red-packet play panel.
    /// </summary>
    public class WheelActivityPlayItem : MonoBehaviour
    {
        [SerializeField]
        private Button m_BtnBg;
        [SerializeField]
        private Image m_ImgTarget;
        private int m_Type;
        private ResLoader m_Loader;
        private WheelActivityPlayPanel m_Panel;
        /// <summary>
        /// Must run before any tap, since OnClickBg calls m_Panel and OnOpen uses m_Loader.
        /// </summary>
        public void Init(ResLoader loader, WheelActivityPlayPanel panel)
        {
            m_Loader = loader;
            m_Panel = panel;
            m_BtnBg.onClick.AddListener(OnClickBg);
        }
        /// <summary>
        /// Shows the bag again; type 0 picks the "gn_bag_1" sprite and any other value picks
        /// "gn_bag_2".
        /// </summary>
        public void OnOpen(int type)
        {
            gameObject.SetActive(true);
            m_Type = type;
            m_ImgTarget.sprite = m_Loader.FindSprite("PlaySpritesData", m_Type == 0 ? "gn_bag_1" : "gn_bag_2");
        }
        private void OnClickBg()
        {
            // CheckCount returns true once all chances are used; the tap is refused and the bag
            // stays visible.
            if (m_Panel.CheckCount())
            {
                TSingleton<FloatMessage>.S.ShowMsg("今日次数已用完，请明天再来！");
                return;
            }
            // AddCount can close the whole panel when the limit is reached; this bag is still
            // hidden afterwards, and the reward panel can still open.
            m_Panel.AddCount();
            gameObject.SetActive(false);
            if (GameExtensions.IsMixViewAdReady("ActPlayMixView"))
            {
                TMonoSingleton<UIMgr>.S.OpenTopPanel(WheelActUIID.PlayRewardPanel);
            }
            else
            {
                TSingleton<FloatMessage>.S.ShowMsg("没有抽到奖品");
            }
        }
    }
}
