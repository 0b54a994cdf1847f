/*
 * Builds the prize-piece section of the wheel activity. PieceRoot.Init finds every PiecePrefab
 * under its piece root and gives each one reward table row i + 1, so the child order in the
 * hierarchy decides which reward each card shows. Each card styles itself from the remote CDN
 * config, fills its name, value and count text, and draws a slider of pieces owned against pieces
 * needed. Cards listen for the add-item activity event and redraw their progress each time it
 * fires.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Ixberex;
using UnityEngine.EventSystems;

namespace SydaTia.Game
{
    /// <summary>
    /// 碎片奖
    /// </summary>
    public class PiecePrefab : MonoBehaviour
    {
        [SerializeField]
        private Image m_ImgIcon;

        [SerializeField]
        private Text m_TxtName;

        [SerializeField]
        private Text m_TxtValue;

        [SerializeField]
        private Text m_TxtNum;

        [SerializeField]
        private Slider m_SliderPiece;

        [SerializeField]
        private Text m_TxtPiece;

        [SerializeField]
        private Image m_ImgSliderBg;

        [SerializeField]
        private Image m_ImgSlider;

        /// <summary>
        /// Copied from conf.pieceNum in SetData; it is the slider denominator and the right side of
        /// the "owned/needed" text.
        /// </summary>
        private int m_NeedPieceNum;
        private TDWheelActivityReward m_Conf;
        private WheelActivityItemData m_Data;

        /// <summary>
        /// Must run before the add-item event reaches this card, because UpdatePiece reads m_Conf.
        /// </summary>
        public void SetData(ResLoader loader, TDWheelActivityReward conf)
        {
            TSingleton<CacheImageMgr>.S.SetCDNIcon(gameObject.GetComponent<Image>(), TSingleton<CreditRemoteConfMgr>.S.CDNHandler.CDNConf.act_pieceBg);
            TSingleton<CacheImageMgr>.S.SetCDNIcon(m_ImgSliderBg, TSingleton<CreditRemoteConfMgr>.S.CDNHandler.CDNConf.act_pieceSliderBg);
            TSingleton<CacheImageMgr>.S.SetCDNIcon(m_ImgSlider, TSingleton<CreditRemoteConfMgr>.S.CDNHandler.CDNConf.act_pieceSlider, false);

            m_TxtName.color = GameExtensions.HexToColor(TSingleton<CreditRemoteConfMgr>.S.CDNHandler.CDNConf.act_piecetitleColor);
            m_TxtNum.color = m_TxtName.color;
            m_TxtValue.color = m_TxtName.color;


            // Registered on every SetData call; the event system keeps it once, and OnDestroy
            // removes it.
            TSingleton<Ixberex.EventSystem>.S.Register<ActivityEventID>(ActivityEventID.OnAddWheelActivityItem, HandleEvent);

            m_Conf = conf;
            m_NeedPieceNum = m_Conf.pieceNum;
            m_Data = ActivityDataMgr.GetWheelActivityData().GetDataByID(conf.pieceID);
            // Remote reward entries are indexed from zero while table ids start at 1, so reward id
            // 3 reads act_pieces[2].
            var reward = TSingleton<CreditRemoteConfMgr>.S.CDNHandler.CDNConf.act_pieces[m_Conf.id -1];
            m_TxtName.text = reward.rewardName;
            m_TxtValue.text = m_Conf.value;
            m_TxtNum.text = m_Conf.num + "份";
            TSingleton<CacheImageMgr>.S.SetCDNIcon(m_ImgIcon, reward.rewardImg);
            m_ImgIcon.SetNativeSize();
            UpdatePiece();
        }
        /// <summary>
        /// If the item data was missing when SetData ran, it is looked up again here, so a later
        /// event can still pick it up; with no data the count shows as 0. Example: 3 pieces owned
        /// of 10 needed gives the text "3/10" and a slider value of 0.3, and the 1f factor keeps
        /// the division in floating point.
        /// </summary>
        private void UpdatePiece()
        {
            int count = 0;
            if (m_Data == null)
            {
                m_Data = ActivityDataMgr.GetWheelActivityData().GetDataByID(m_Conf.pieceID);
            }
            if (m_Data != null)
            {
                count = m_Data.piece;
            }
            m_TxtPiece.text = string.Format("{0}/{1}", count, m_NeedPieceNum);
            m_SliderPiece.value = 1f * count / m_NeedPieceNum;
        }
        /// <summary>
        /// Shares the event handler signature, so it needs the key check; the arguments are
        /// ignored.
        /// </summary>
        private void HandleEvent(int key, params System.Object[] args)
        {
            if (key == (int)ActivityEventID.OnAddWheelActivityItem)
            {
                UpdatePiece();
            }
        }

        private void OnDestroy()
        {
            TSingleton<Ixberex.EventSystem>.S.UnRegister<ActivityEventID>(ActivityEventID.OnAddWheelActivityItem, HandleEvent);
        }
    }


    /// <summary>
    /// 碎片根
    /// </summary>
    public class PieceRoot : MonoBehaviour
    {
        [SerializeField]
        private Image m_ImgTitle;

        [SerializeField]
        private Transform m_PieceRoot;

        [SerializeField]
        private PiecePrefab[] m_PrecePrefabs;

        private ResLoader m_Loader;


        public void Init()
        {
            TSingleton<CacheImageMgr>.S.SetCDNIcon(m_ImgTitle, TSingleton<CreditRemoteConfMgr>.S.CDNHandler.CDNConf.act_pieceTitle, true);
            m_Loader = ResLoader.Allocate(this.GetType().Name);
            // Any slots assigned in the inspector are replaced by the children found when Init
            // runs.
            m_PrecePrefabs = m_PieceRoot.GetComponentsInChildren<PiecePrefab>();
            for (int i = 0; i < m_PrecePrefabs.Length; i++)
            {
                // Uses i + 1 because reward table ids start at 1, so the first child shows reward
                // 1.
                m_PrecePrefabs[i].SetData(m_Loader, TDWheelActivityRewardTable.GetData(i + 1));
            }
        }
    }
}
