/*
 * Main merge screen panel. Init hides the recycle button and hands the drag-and-drop container and
 * template item to MergeMgr once. Each opening registers handlers. Gas, profit and boost events
 * rewrite the level, coin and speed labels. Drag begin and end show and hide the recycle button
 * along with the value passed by the event. FindGrid lets other code locate the first or last
 * occupied slot.
 */
namespace SydaTia.Game
{
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;
    using Ixberex;
    using DG.Tweening;

    public class GamingPanel : AbstractPanel
    {
        [SerializeField]
        private DragnDropContainer m_Container;
        [SerializeField]
        private DragnDropItem m_ItemBase;
        [SerializeField]
        private Text m_Txtlvl;
        [SerializeField]
        private Text m_TxtSpeed;
        [SerializeField]
        private Text m_TxtCoins;
        [SerializeField]
        private Button m_BtnRecycle;
        [SerializeField]
        private Text m_TxtRecycleValue;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_BtnRecycle.onClick.AddListener(OnClickRecycle);
            m_BtnRecycle.gameObject.SetActive(false);
            m_Container.SetHoldingPanel(this);
            // Registration runs once at UI init, not on every panel opening.
            TSingleton<MergeMgr>.S.RegisterDragnDrop(m_Container, m_ItemBase);

        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);

            this.RegisterEvent(EventID.OnGasAdd, OnGasUpdate);
            this.RegisterEvent(EventID.OnProfitCalced, OnGasUpdate);
            this.RegisterEvent(EventID.OnBoost, OnGasUpdate);
            this.RegisterEvent(EventID.OnBeginDrag, HandleEvent);
            this.RegisterEvent(EventID.OnEndDrag, HandleEvent);

            // Fills the labels right away instead of waiting for the first event.
            OnGasUpdate(0);
        }

        protected override void OnClose()
        {
            base.OnClose();
        }

        #region Events Handler
        private void OnGasUpdate(int key, params object[] args)
        {
            // maxLevel supplies both the shown number and, cast to int, the key looked up in
            // TDUpgradeItemTable, whose name is then translated through TDLanguageTable.
            m_Txtlvl.text = string.Format("当前等级: <color=#FD2A01><b>Lv.{0} </b></color> {1}",
                DataClassHandler<PlayerInfoData>.data.maxLevel, TDLanguageTable.Get(TDUpgradeItemTable.GetLvlItem((int)DataClassHandler<PlayerInfoData>.data.maxLevel).name)
                );
            // The gas count is shortened by BigToShortString before display.
            m_TxtCoins.text = string.Format("{0}",
                BigIntToShortHelper.BigToShortString(PlayerInfoMgr.GetGasCount()));

            // strCurProfit is the string MergeMgr keeps, refreshed by CalcCurProfit, which the
            // boost button calls on each boost change.
            m_TxtSpeed.text = string.Format("{0}/秒",
                TSingleton<MergeMgr>.S.strCurProfit
                );
        }

        /// <summary>
        /// Clicking does not recycle anything; it only plays the default button sound and shows a
        /// hint message.
        /// </summary>
        private void OnClickRecycle()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString<ConstType>(ConstType.SOUND_DEFAULT_BUTTON));
            TSingleton<FloatMessage>.S.ShowMsg("不需要的宝刀可拖拽到回收兑换铜钱");
        }
        #endregion

        public RectTransform FindGrid(string index)
        {
            // int.Parse throws on non-numeric input. A positive index scans slots upward from 0,
            // and zero or negative scans downward from the last slot. For example, with 12 slots
            // occupied at 3 and 7, "1" returns slot 3 and "0" returns slot 7. The method returns
            // null when no slot holds an item.
            if (int.Parse(index) > 0)
            {
                for (int i = 0; i < m_Container.dictAllSlots.Count; i++)
                {
                    if (m_Container.dictAllSlots[i].item != null)
                        return m_Container.dictAllSlots[i].rectTransform();
                }
            }
            else
            {
                for (int i = m_Container.dictAllSlots.Count - 1; i >= 0; i--)
                {
                    if (m_Container.dictAllSlots[i].item != null)
                        return m_Container.dictAllSlots[i].rectTransform();
                }
            }

            return null;
        }

        private void HandleEvent(int key, params object[] args)
        {
            switch (key)
            {
                case (int)EventID.OnBeginDrag:
                    m_BtnRecycle.gameObject.SetActive(true);
                    // OnBeginDrag must carry the recyclable value as its first argument; it is
                    // shown via ToString.
                    string strRecycle = args[0].ToString();
                    m_TxtRecycleValue.text = string.Format("可回收{0}铜钱", strRecycle);
                    break;
                case (int)EventID.OnEndDrag:
                    m_BtnRecycle.gameObject.SetActive(false);
                    break;
            }

        }
        #region Properties
        #endregion
    }
}
