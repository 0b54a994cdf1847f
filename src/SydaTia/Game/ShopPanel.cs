/*
 * Shop screen that fills a list view with one ShopItemBase row per upgrade-item table entry and
 * opens with the mask panel behind it. It closes by playing its hide animation, then closes itself
 * when that animation completes.
 */
using UnityEngine;
using UnityEngine.UI;
using Ixberex;

namespace SydaTia.Game
{
    public class ShopPanel : AbstractAnimPanel
    {
        [SerializeField]
        private Button m_BtnClose;
        [SerializeField]
        private ScrollRect m_Scroll;
        [SerializeField]
        private USimpleListView m_LstView;
        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnClose.onClick.AddListener(OnClickClose);
            // The list view calls OnCellRenderer with a cell's root transform and its index.
            m_LstView.SetCellRenderer(OnCellRenderer);
        }
        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            this.OpenDependPanel(EngineUI.MaskPanel);
            // One cell per table row; a cell's index becomes the id passed to SetItem.
            m_LstView.SetDataCount(TDUpgradeItemTable.count);
        }
        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            this.CloseSelfPanel();
        }
        protected override void OnClose()
        {
            base.OnClose();
        }
        private void OnClickClose()
        {
            this.HideSelfWithAnim();
        }
        //初始化每个UI
        private void OnCellRenderer(Transform trsRoot, int index)
        {
            ShopItemBase shopItemBase = trsRoot.GetComponent<ShopItemBase>();
            // Cells without a ShopItemBase component are left untouched.
            if (shopItemBase == null)
            {
                return;
            }
            shopItemBase.SetItem(this, index);
        }
        public override BackKeyCodeResult OnBackKeyDown()
        {
            OnClickClose();
            return BackKeyCodeResult.PROCESS_AND_BLOCK;
        }
    }
}
