namespace Ixberex
{
    // Each id enum keeps its own range, since panels and events are keyed by int.
    public enum EngineUI
    {
        FloatMessagePanel = 100001,
        MsgBoxPanel,
        HighlightMaskPanel,
        GuideHandPanel,
        MaskPanel,
        ColorFadeTransition,
        RatePanel,
    }

    public enum SDKUI
    {
        AdDisplayer = 200001,
        OfficialVersionAdPanel,
    }

    public enum EngineEventID
    {
        BackKeyDown = 100001,
        OnApplicationPauseChange,
        OnApplicationFocusChange,
    }

    public enum SDKEventID
    {
        OnMixViewViewClicked = 200001,
    }

    public enum PanelHideMask
    {
        None = 0,
        UnInteractive,
    }

    public enum BackKeyCodeResult
    {
        NONE = 0,
        PROCESS_AND_BLOCK,
    }
}
