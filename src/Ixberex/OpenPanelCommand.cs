using System;

namespace Ixberex
{
    /// <summary>
    /// Opens a panel on top for the step and closes it when the step ends. pv[0] names the panel
    /// as "EnumType.Name" (e.g. UIID.GuideWordsPanel); the panel gets all the params as its args,
    /// so its own start at args[1]. It never finishes the step itself.
    /// </summary>
    public class OpenPanelCommand : AbstractGuideCommand
    {
        private IConvertible m_UIID;
        private object[] m_Args;

        public override void SetParam(object[] pv)
        {
            if (pv.Length == 0)
            {
                Log.w("OpenPanelCommand Init With Invalid Param.");
                return;
            }
            string name = pv[0].ToString();
            int pos = name.LastIndexOf('.');
            Type type = pos > 0 ? CustomExtensions.FindType(name.Substring(0, pos)) : null;
            if (type == null || !type.IsEnum)
            {
                Log.e("OpenPanelCommand: unknown panel " + name);
                return;
            }
            m_UIID = (IConvertible)Enum.Parse(type, name.Substring(pos + 1));
            m_Args = pv;
        }

        protected override void OnStart()
        {
            if (m_UIID != null)
            {
                TMonoSingleton<UIMgr>.S.OpenTopPanel(m_UIID, null, m_Args);
            }
        }

        protected override void OnFinish(bool forceClean)
        {
            if (m_UIID != null)
            {
                TMonoSingleton<UIMgr>.S.ClosePanelAsUIID(m_UIID);
            }
        }
    }
}
