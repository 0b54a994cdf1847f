/*
 * Numbers the panels and events that the UI and event systems are opened and sent by. Each enum
 * sets only its first value, and each later member is one more than the one before. UIID and
 * EventID both start at 300001, WheelActUIID and ActivityEventID at 500001, and PartTimeUIID and
 * PartTimeEventId at 700001.
 */
namespace SydaTia.Game
{
    public enum UIID
    {
        /// <summary>
        /// Counting on from 300001, UIClipPanel, the twentieth member, is 300020. Putting a member
        /// in mid-list shifts the value of every member after it.
        /// </summary>
        LogoPanel = 300001,
        GuideWordsPanel,
        WorldUIPanel,
        LoadingPanel,
        GamingPanel,
        MainPanel,
        MyInfoPanel,
        GetPropertyPanel,
        GuidePropertyPanel,
        DrawPanel,
        RulePanel,
        OfflinePanel,
        SettingPanel,
        ShopPanel,
        FullMixviewPanel,
        PrivacyPanel,
        LogoutPanel,
        WithdrawCommitPanel,
        TipsMsgPanel,
        UIClipPanel,
    }

    public enum WheelActUIID
    {
        EnterPanel = 500001,
        ActivityPanel,
        PlayPanel,
        PlayRewardPanel,
        RewardPanel,
        ExitPanel,
        ActivityRulePanel,
        ActivityRecordPanel,
        ActivityRedeemPanel,
        AddressPanel,
    }

    public enum TimeActUIID
    {
        EnterPanel = 600001,
        PlayPanel,
        RewardPanel,
    }

    public enum PartTimeUIID
    {
        PartTimePanel = 700001,
        PartTimeRewardPanel,
    }

    public enum EventID
    {
        /// <summary>
        /// OnTaskAdd, the fourteenth member, is 300014.
        /// </summary>
        OnGasAdd = 300001,
        OnBuyBtnClick,
        OnBeginDrag,
        OnEndDrag,
        OnItemRecycle,
        OnNewMaxLvl,
        OnProfitCalced,
        OnBoost,
        OnDrawComplete,
        OnCheatRefresh,
        OnGuidePropertyComplete,
        OnLanguageTableSwitchFinish,
        OnResetActivity,
        OnTaskAdd,
    }

    public enum ActivityEventID
    {
        OnAddWheelActivityItem = 500001,
    }

    public enum PartTimeEventId
    {
        PartItemChange = 700001,
    }
}
