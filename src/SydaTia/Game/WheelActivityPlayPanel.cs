/*
 * Red-packet mini game with a fixed number of chances per opening. Each open picks a random type
 * that selects the title and bag sprites, resets the counter and shows every bag again. Items call
 * back into CheckCount before a tap counts and into AddCount after it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Ixberex;
using UnityEngine.EventSystems;

namespace SydaTia.Game
{
    public class WheelActivityPlayPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Button m_BtnClose;

        [SerializeField]
        private Image m_ImgTitle;

        [SerializeField]
        private Transform m_ItemRoot;

        [SerializeField]
        private Text m_TxtCount;

        private WheelActivityPlayItem[] m_Items;
        private int m_Type;
        private ResLoader m_Loader;
        private int m_Count;
        /// <summary>
        /// Chances per opening. The counter text shows MAXCOUNT - m_Count, so 4 at open and 3 after
        /// one tap.
        /// </summary>
        private int MAXCOUNT = 4;


        protected override void OnUIInit()
        {
            m_BtnClose.onClick.AddListener(OnClickClose);
            m_Loader = ResLoader.Allocate(this.GetType().Name);
            m_Items = m_ItemRoot.GetComponentsInChildren<WheelActivityPlayItem>();
            for (int i = 0; i < m_Items.Length; i++)
            {
                m_Items[i].Init(m_Loader, this);
            }
        }
        protected override void OnPanelOpen(params System.Object[] args)
        {
            // Type 0 selects the "_1" sprites and any other value the "_2" sprites, both here and
            // in each item.
            m_Type = RandomHelper.Range(0, 2);
            for (int i = 0; i < m_Items.Length; i++)
            {
                m_Items[i].OnOpen(m_Type);
            }
            // The counter resets on every open, so the chances last for one opening of the panel.
            m_Count = 0;
            UpdateUI();
            UpdateCount();
        }
        private void UpdateUI()
        {
            m_ImgTitle.sprite = m_Loader.FindSprite("PlaySpritesData", m_Type == 0 ? "gn_top_1" : "gn_top_2");
        }

        private void UpdateCount()
        {
            m_TxtCount.text = string.Format("开红包机会{0}次", MAXCOUNT-m_Count);
        }
        public void AddCount()
        {
            m_Count++;
            UpdateCount();
            // The panel closes on exactly the fourth tap; the >= in CheckCount also refuses taps
            // if the counter ever passes the limit.
            if (m_Count == MAXCOUNT)
            {
                CloseSelfPanel();
            }
        }
        public bool CheckCount()
        {
            return m_Count >= MAXCOUNT;
        }
        private void OnClickClose()
        {
            CloseSelfPanel();
        }
        public override BackKeyCodeResult OnBackKeyDown()
        {
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
    }
}
