/*
 * Numbers the credit panels and events from 400001, each member without an explicit value being
 * one above the member before it; CreditUI reaches CreditAchievementPanel = 400019, and
 * CreditEventID runs to OnCreditRemoteConfFetched_Withdraw = 400025.
 */
namespace Ixberex
{
    public enum CreditUI
    {
        /// <summary>
        /// Inserting a member before the end renumbers every later one, which shifts any id stored
        /// or compared as a number.
        /// </summary>
        CreditLoginPanel = 400001,
        CreditServerConnectPanel,
        CreditInvitationPanel,
        CreditGetInvitationPanel,
        CreditPopPrizePanel,
        CreditCommonPopPanel,
        CreditPopRecordPanel,
        CreditWithdrawPanel,
        CreditWithdrawConfirmPanel,
        CreditWithdrawCommitPanel,
        CreditTaskPanel,
        CreditSignPanel,
        CreditTopEntryPanel,
        CreditMainPanel,
        CreditWheelPanel,
        CreditJackpotPanel,
        CreditJackpotPopPanel,
        CreditJackpotRulePanel,
        /// <summary>
        /// CreditMixAdDisplayPanel is set explicitly, leaving 400020 free; adding two panels here
        /// would give the second one 400021 as well, which C# allows without error.
        /// </summary>
        CreditAchievementPanel,
        // GetPropertyPanel compares the top panel id with this one to keep the mix ad of this panel.
        CreditMixAdDisplayPanel = 400021,
    }

    public enum CreditEventID
    {
        /// <summary>
        /// Starts at the same number as CreditUI; the two enums are separate types, so equal values
        /// do not clash.
        /// </summary>
        OnCreditPtUpdate = 400001,
        OnCreditUserInfoFetched,
        OnCreditUserWechatLogined,
        OnCreditMissionInfoFetched,
        OnCreditMissionVerified,
        OnCreditMissionDoubled,
        OnCreditMissionCompletionQueried,
        OnCreditTaskTrigger,
        OnCreditTaskChecked,
        OnCreditTaskRedPoint,
        OnCreditTaskRewardGet,
        OnCreditTaskRewardVerified,
        OnCreditAchievementChecked,
        OnCreditSignChecked,
        OnCreditDoSign,
        OnCreditGetPropClosed,
        OnCreditInviteAward,
        OnCreditInviteInfoFetched,
        OnCreditWithdrawInfoFetched,
        OnCreditWithdrawProgressed,
        OnCreditStoreDataChange,
        OnCreditSettingBack,
        OnCreditRemoteConfFetched_CoinDamp,
        OnCreditRemoteConfFetched_InviteNeed,
        OnCreditRemoteConfFetched_Withdraw,
    }
}
