/*
 * Loads data tables and reports completion through isTableLoadFinish. On awake it fills the
 * preload and delay-load lists in TableConfig, clears the flag and runs TableMgr.PreReadAll as a
 * coroutine on the actor. OnTableLoadFinish builds the constant and upgrade-item data, sets the
 * flag and notifies CreditMgr. SwitchLanguage reloads only the language table for a key and sends
 * OnLanguageTableSwitchFinish when done.
 */
namespace SydaTia.Game
{
    using UnityEngine;
    using Ixberex;

    //需要预加载的DataTable元信息
   

    public class TableModule : AbstractModule
    {
        private bool m_IsTableLoadFinish = false;
        public bool isTableLoadFinish
        {
            get
            {
                return m_IsTableLoadFinish;
            }
        }

        public void SwitchLanguage(string key)
        {
            TDTableMetaData[] tableMetaDatas = {
                new TDTableMetaData(TDLanguageTable.Parse, FormatTableName(TDLanguageTable.metaData.tableName, key)),
            };
            // Clearing the flag first makes pollers see unfinished until the new language table is
            // read.
            m_IsTableLoadFinish = false;
            actor.StartCoroutine(TSingleton<TableMgr>.S.ReadAll(tableMetaDatas, OnLanguageSwitchLoadFinish));
        }

        private string FormatTableName(string rawName, string key)
        {
            // A raw name Lang with key en gives Lang_en.
            return string.Format("{0}_{1}", rawName, key);
        }

        protected override void OnComAwake()
        {
            InitPreLoadTableMetaData();

            InitDelayLoadTableMetaData();

            m_IsTableLoadFinish = false;
            actor.StartCoroutine(TSingleton<TableMgr>.S.PreReadAll(OnTableLoadFinish));
        }

        private void OnLanguageSwitchLoadFinish()
        {
            m_IsTableLoadFinish = true;
            Log.i("OnLanguageSwitchLoadFinish.");
            TSingleton<EventSystem>.S.Send(EventID.OnLanguageTableSwitchFinish);
        }

        private void OnTableLoadFinish()
        {
            TDConstTable.InitArrays(typeof(ConstType));
            // Constant arrays are built before the flag is set, so code waiting on the flag finds
            // them ready.
            m_IsTableLoadFinish = true;
            TDUpgradeItemTable.InitLvlItems();
            TMonoSingleton<CreditMgr>.S.OnTableLoaded();
        }

        private void InitPreLoadTableMetaData()
        {
            TableConfig.preLoadTableArray = new[]{
                TDConstTable.metaData,
                TDLanguageTable.GetLanguageMetaData(),
                TDGuideTable.metaData,
                TDGuideStepTable.metaData,
                TDSocialAdapterTable.metaData,
                TDAdConfigTable.metaData,
                TDAdPlacementTable.metaData,
                TDAdNativeViewTable.metaData,
                TDAppConfigTable.metaData,
                TDRemoteConfigTable.metaData,
                TDPurchaseTable.metaData,
                TDUpgradeItemTable.metaData,
                TDUnlockLevelTable.metaData,
                TDDrawRuleTable.metaData,
                TDNotificatorTable.metaData,
                TDWheelActivityRewardTable.metaData,
                TDWheelActivityTable.metaData,
                TDPartTimeActivityTable.metaData,
            };

            // CreditMgr's result replaces the list, so any metadata it merges in is preloaded too.
            TableConfig.preLoadTableArray = TMonoSingleton<CreditMgr>.S.CombineMetaData(TableConfig.preLoadTableArray);
        }

        private void InitDelayLoadTableMetaData()
        {
            // No tables are loaded late; the array is empty, not null.
            TableConfig.delayLoadTableArray = new TDTableMetaData[0];
        }

    }
}
