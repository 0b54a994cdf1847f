/*
 * Main activity screen. It initializes the wheel and piece sections once on UI init, then on every
 * open reapplies the remote background color and title image and tells the wheel that it opened.
 * Back opens the exit confirmation instead of closing the screen.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Ixberex;
using UnityEngine.EventSystems;

namespace SydaTia.Game
{
    public class WheelActivityPanel : AbstractPanel
    {
        [SerializeField]
        private Image m_ImgBg;

        [SerializeField]
        private WheelRoot m_WheelRoot;

        [SerializeField]
        private PieceRoot m_PieceRoot;

        [SerializeField]
        private Image m_TitleImg;

        protected override void OnUIInit()
        {
            m_WheelRoot.Init();
            m_PieceRoot.Init();
        }

        protected override void OnOpen()
        {
            m_ImgBg.color = GameExtensions.HexToColor(TSingleton<CreditRemoteConfMgr>.S.CDNHandler.CDNConf.act_bgColor);
            m_WheelRoot.OnOpen();
            CacheImage();
        }

        public override BackKeyCodeResult OnBackKeyDown()
        {
            TMonoSingleton<UIMgr>.S.OpenTopPanel(WheelActUIID.ExitPanel);
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }

        private void CacheImage() 
        {
            TSingleton<CacheImageMgr>.S.SetCDNIcon(m_TitleImg, TSingleton<CreditRemoteConfMgr>.S.CDNHandler.CDNConf.act_title, false);
        }
    }
}
