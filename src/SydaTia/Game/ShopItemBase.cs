/*
 * One row of the shop list. Given a table index, it shows that upgrade item's name, level, buy
 * price and looping Spine animation, and it enables or greys out its buy button depending on
 * whether the player's highest reached level unlocks buying it. The row re-checks this on every
 * gas-add event, and a purchase goes through the item's data handler.
 */
using Ixberex;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class ShopItemBase : IUListItemView
    {
        [SerializeField]
        private SkeletonGraphic m_ImgIcon;
        [SerializeField]
        private Text m_TxtLvl;
        [SerializeField]
        private Text m_TxtLvlBorder;
        [SerializeField]
        private Text m_TxtName;
        [SerializeField]
        private Button m_BtnBuy;
        [SerializeField]
        private Image m_ImgCoinBuy;
        [SerializeField]
        private Image m_ImgGasBuy;
        [SerializeField]
        private Text m_TxtBuy;
        [SerializeField]
        private Image[] m_GreyImgs;
        /// <summary>
        /// Row from TDUpgradeItemTable for the shown item; set in SetItem, which must run before
        /// any refresh or click.
        /// </summary>
        private TDUpgradeItem m_Conf;
        MergeItemData m_Data;
        private PopButton m_PopCtrl;
        void Awake()
        {
            // The coin icon is hidden from the start; the price is only ever shown with the gas
            // icon.
            m_ImgCoinBuy.gameObject.SetActive(false);
            m_BtnBuy.onClick.AddListener(OnClickBuy);
            m_PopCtrl = m_BtnBuy.GetComponent<PopButton>();
        }
        public void SetItem(AbstractPanel panel, int id)
        {
            panel.RegisterEvent(EventID.OnGasAdd, OnGasAdd);
            // id indexes dataList directly, while the Spine lookup below uses id + 1 through
            // GetLvlItem; for index 0 the animation is looked up with 1.
            m_Conf = TDUpgradeItemTable.dataList[id];
            m_ImgIcon.SetNativeSize();
            m_TxtName.text = m_Conf.name;
            m_Data = PlayerInfoMgr.GetUpgradeItemData(m_Conf.level);
            RefreshUI();
            m_TxtLvl.text = "lv." + m_Conf.level;
            m_TxtLvlBorder.text = m_Conf.level.ToString();
            SetSpineAnimeById(id + 1);

        }

        void OnGasAdd(int key, params object[] param)
        {
            RefreshUI();
        }

        private void RefreshUI()
        {
            // Buying is unlocked when the unlock row for the player's max level allows at least
            // this item's level: if level_Buy_Cash is 5, items of level 1 to 5 are buyable and a
            // level 6 item shows as locked.
            TDUnlockLevelData unlockData = TDUnlockLevelTable.GetData((int)DataClassHandler<PlayerInfoData>.data.maxLevel);
            if (unlockData.level_Buy_Cash >= m_Conf.level)
            {
                ModifyEffect(0.0f);
                m_TxtBuy.text = BigIntToShortHelper.BigToShortString(PlayerInfoMgr.GetBuyGasPrice(m_Conf.level), "", BigIntToShortHelper.ShortType.ShortLine);
                m_ImgGasBuy.gameObject.SetActive(true);
                m_ImgCoinBuy.gameObject.SetActive(false);
                m_BtnBuy.interactable = true;
                if (m_PopCtrl != null)
                {
                    m_PopCtrl.enabled = true;
                }
            }
            else
            {
                m_TxtBuy.text = "未解锁";
                m_ImgGasBuy.gameObject.SetActive(false);
                m_BtnBuy.interactable = false;
                ModifyEffect(1.0f);
                if (m_PopCtrl != null)
                {
                    m_PopCtrl.enabled = false;
                }
            }
        }

        private void ModifyEffect(float value)
        {
            // Any value other than 0 greys the extra images to 70% and turns the icon black as a
            // silhouette; 0 restores normal colours.
            for (int i = 0; i < m_GreyImgs.Length; i++)
            {
                m_GreyImgs[i].color = value == 0.0f ? Color.white : new Color(0.7f, 0.7f, 0.7f, 1.0f);
            }
            m_ImgIcon.color = value == 0.0f ? Color.white : Color.black;
        }
        void OnClickBuy()
        {
            TMonoSingleton<AudioMgr>.S.PlaySound(TDConstTable.QueryString(ConstType.SOUND_DEFAULT_BUTTON,""));
            TDUnlockLevelData unlockData = TDUnlockLevelTable.GetData((int)DataClassHandler<PlayerInfoData>.data.maxLevel);
            // Repeats RefreshUI's unlock test; on a locked item the click only plays the sound.
            if (unlockData.level_Buy_Cash >= m_Conf.level)
            {
                m_Data?.GetHandler().ProcessGasClickAction();
                // The price is read again after the purchase so the label shows whatever price
                // applies now.
                m_TxtBuy.text = BigIntToShortHelper.BigToShortString(PlayerInfoMgr.GetBuyGasPrice(m_Conf.level), "", BigIntToShortHelper.ShortType.ShortLine);
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("shop_buy_pig", m_Conf.level.ToString());

            }
        }
        private void SetSpineAnimeById(int id)
        {
            TDUpgradeItem tDUpgradeItemData = TDUpgradeItemTable.GetLvlItem(id);
            SkeletonDataAsset spineData = Resources.Load(string.Format("SwordSpine/{0}/{1}", id, tDUpgradeItemData.spineRes)) as SkeletonDataAsset;
            m_ImgIcon.skeletonDataAsset = spineData;
            // Initialize(true) rebuilds the skeleton for the new asset before animation "2" is set
            // looping on track 0.
            m_ImgIcon.Initialize(true);
            m_ImgIcon.AnimationState.SetAnimation(0, "2", true);
        }
    }
}
