/*
 * Registers UI panel paths with UIDataTable. RegisterStaticPanel is static and registers only
 * LogoPanel, while OnComAwake registers the full set; both first set the panel and page path
 * prefixes. Panels from several id enums share one table through the generic parameter. SetABMode
 * is set to true before the main block and back to false before the last few panels.
 */
namespace SydaTia.Game
{
    using UnityEngine;
    using Ixberex;

    public class UIDataModule : AbstractModule
    {
        public static void RegisterStaticPanel()
        {
            // InitUIPath runs here as well as in OnComAwake, so the prefixes are set whichever
            // entry point runs first.
            InitUIPath();

            // LogoPanel is registered with AB mode off.
            UIDataTable.SetABMode(false);

            UIDataTable.AddPanelData<UIID>(UIID.LogoPanel
            , null, "LogoPanel/LogoPanel", true, 0);
        }

        protected override void OnComAwake()
        {
            InitUIPath();
            RegisterAllPanel();
        }

        private static void InitUIPath()
        {
            // The {0} placeholder takes a panel path such as Common/MsgBoxPanel, giving
            // Resources/UI/Panels/Common/MsgBoxPanel.
            PanelData.PREFIX_PATH = "Resources/UI/Panels/{0}";
            PageData.PREFIX_PATH = "Resources/UI/Panels/{0}";
        }

        private void RegisterAllPanel()
        {
            // AB mode is on for every panel from here up to the next SetABMode call.
            UIDataTable.SetABMode(true);
            UIDataTable.AddPanelData<EngineUI>(EngineUI.FloatMessagePanel
            , null, "Common/FloatMessagePanel", true, 1);
            UIDataTable.AddPanelData<EngineUI>(EngineUI.MsgBoxPanel
            , null, "Common/MsgBoxPanel", true, 1);
            UIDataTable.AddPanelData<EngineUI>(EngineUI.HighlightMaskPanel, null, "Guide/HighlightMaskPanel", true, 0);
            UIDataTable.AddPanelData<EngineUI>(EngineUI.GuideHandPanel, null, "Guide/GuideHandPanel", true, 0);
            UIDataTable.AddPanelData<EngineUI>(EngineUI.MaskPanel, null, "Common/MaskPanel", true, 1);
            UIDataTable.AddPanelData<EngineUI>(EngineUI.ColorFadeTransition, null, "Common/ColorFadeTransition", true, 1);
            // AdDisplayer is the only panel here passed false as the fourth argument.
            UIDataTable.AddPanelData<SDKUI>(SDKUI.AdDisplayer, null, "Common/AdDisplayer", false, 1);
            UIDataTable.AddPanelData<SDKUI>(SDKUI.OfficialVersionAdPanel, null, "OfficialVersionAdPanel", true, 0);

            // The game's own UIID panels follow from here, with RatePanel and CreditLoginPanel
            // from other enums placed among them.
            UIDataTable.AddPanelData<UIID>(UIID.GuideWordsPanel, null, "GamePanel/GuideWordsPanel", true, 0);
            UIDataTable.AddPanelData<UIID>(UIID.WorldUIPanel
           , null, "GamePanel/WorldUIPanel", true, 1);
            UIDataTable.AddPanelData<UIID>(UIID.LoadingPanel, null, "GamePanel/LoadingPanel", true, 1);
            UIDataTable.AddPanelData<EngineUI>(EngineUI.RatePanel, null, "GamePanel/RatePanel", true, 0);
            UIDataTable.AddPanelData<UIID>(UIID.GamingPanel, null, "GamePanel/GamingPanel/GamingPanel", true, 1);
            UIDataTable.AddPanelData<UIID>(UIID.MainPanel, null, "GamePanel/MainPanel/MainPanel", true, 1);
            UIDataTable.AddPanelData<UIID>(UIID.MyInfoPanel, null, "GamePanel/MyInfoPanel/MyInfoPanel", true, 0);
            UIDataTable.AddPanelData<UIID>(UIID.GetPropertyPanel, null, "GamePanel/GetPropertyPanel/GetPropertyPanel", true, 0);
            UIDataTable.AddPanelData<UIID>(UIID.GuidePropertyPanel, null, "GamePanel/GetPropertyPanel/GuidePropertyPanel", true, 0);
            UIDataTable.AddPanelData<UIID>(UIID.DrawPanel, null, "GamePanel/DrawPanel/DrawPanel", true, 0);
            UIDataTable.AddPanelData<UIID>(UIID.RulePanel, null, "GamePanel/RulePanel", true, 0);
            UIDataTable.AddPanelData<UIID>(UIID.OfflinePanel, null, "GamePanel/OfflinePanel", true, 0);
            UIDataTable.AddPanelData<UIID>(UIID.SettingPanel, null, "GamePanel/SettingPanel/SettingPanel", true, 0);
            UIDataTable.AddPanelData<UIID>(UIID.ShopPanel, null, "GamePanel/ShopPanel", true, 0);
            UIDataTable.AddPanelData<CreditUI>(CreditUI.CreditLoginPanel, null, "GamePanel/CreditLoginPanel", true, 0);
            UIDataTable.AddPanelData<UIID>(UIID.FullMixviewPanel, null, "GamePanel/FullMixviewPanel", true, 0);
            UIDataTable.AddPanelData<UIID>(UIID.PrivacyPanel, null, "GamePanel/PrivacyPanel/PrivacyPanel", true, 0);
            UIDataTable.AddPanelData<UIID>(UIID.LogoutPanel, null, "GamePanel/LogoutPanel/LogoutPanel", true, 0);
            UIDataTable.AddPanelData<UIID>(UIID.WithdrawCommitPanel, null, "GamePanel/WithdrawPanel/WithdrawConfirmPanel", true, 0);

            // The mode goes back to false for the tips and clip panels, matching the state
            // RegisterStaticPanel uses.
            UIDataTable.SetABMode(false);
            UIDataTable.AddPanelData<UIID>(UIID.TipsMsgPanel

                  , null, "TipsPanel/TipsMsgPanel", true, 0);
            UIDataTable.AddPanelData<UIID>(UIID.UIClipPanel
             , null
                     , "GamePanel/UIClipPanel", true, 0);
            // CreditMgr registers its own panels last, after AB mode was set back to false.
            TMonoSingleton<CreditMgr>.S.RegisterPanels();
        }
    }
}
