/*
 * Takes pv[0] both as a close flag and as a text to match. OnFinishStep finishes the step when the
 * text of an event's first argument equals that saved text. The start and finish hooks are empty.
 */
using System;
using Ixberex;

namespace SydaTia.Game
{
    public class ShowGuideLineCommand : AbstractGuideCommand
    {
        private bool m_NeedClose = true;
        private string m_Params;

        public override void SetParam(object[] pv)
        {
            if (pv.Length == 0)
            {
                Log.w("ShowGuideLineCommand Init With Invalid Param.");
                return;
            }
            try
            {
                // If String2Bool throws, the catch logs the error and m_Params stays unset.
                m_NeedClose = Helper.String2Bool(pv[0].ToString());
                if (pv.Length != 0)
                {
                    m_Params = pv[0].ToString();
                }
            }
            catch (Exception e)
            {
                Log.e(e);
            }
        }

        protected override void OnStart()
        {
        }

        protected override void OnFinish(bool forceClean)
        {
        }

        private void OnFinishStep(int key, params object[] para)
        {
            if (null != para && para.Length != 0)
            {
                // Compares text through ToString, so an int argument 3 matches the parameter "3".
                if (para[0].ToString() == m_Params)
                {
                    FinishStep();
                }
            }
        }
    }
}
