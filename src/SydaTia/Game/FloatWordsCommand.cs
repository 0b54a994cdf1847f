/*
 * Shows one floating message, looked up by key in the language table, and finishes the step at
 * once.
 */
using System;
using Ixberex;

namespace SydaTia.Game
{
    public class FloatWordsCommand : AbstractGuideCommand
    {
        private string m_Word;

        public override void SetParam(object[] pv)
        {
            // An empty array leaves m_Word null, and that null key is still passed to
            // TDLanguageTable.Get in OnStart.
            if (pv.Length == 0)
            {
                Log.w("Init With Invalid Param.");
                return;
            }
            try
            {
                m_Word = pv[0].ToString();
            }
            catch (Exception e)
            {
                Log.e(e);
            }
        }

        protected override void OnStart()
        {
            TSingleton<FloatMessage>.S.ShowMsg(TDLanguageTable.Get(m_Word));
            // The step ends right after the message is shown, without waiting for it to go away.
            FinishStep();
        }
    }
}
