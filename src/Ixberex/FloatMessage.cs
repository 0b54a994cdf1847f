namespace Ixberex
{
    /// <summary>
    /// A short notice over everything: it is logged and shown in FloatMessagePanel for a while.
    /// </summary>
    public class FloatMessage : TSingleton<FloatMessage>
    {
        public void ShowMsg(string msg)
        {
            Log.i("FloatMessage: " + msg);
            TMonoSingleton<UIMgr>.S.OpenTopPanel(EngineUI.FloatMessagePanel, null, msg);
        }
    }
}
