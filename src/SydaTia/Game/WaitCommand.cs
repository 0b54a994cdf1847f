/*
 * Finishes the guide step after m_WaitTime seconds, scheduled through Timer.Post2Really.
 */
using Ixberex;

namespace SydaTia.Game
{ 
    public class WaitCommand: AbstractGuideCommand
    {
        private float m_WaitTime;
        
        public override void SetParam(object[] pv)
        {
            if (pv == null || pv.Length == 0)
            {
                Log.w("GuideHandCommand Init With Invalid Param.");
                return;
            }

            // float.Parse throws on text that is not a number. A null or empty array leaves the
            // wait at 0.
            m_WaitTime = float.Parse(pv[0].ToString());
        }
        
        protected override void OnStart()
        {
            TMonoSingleton<Timer>.S.Post2Really(count =>
            {
                FinishStep();
            }, m_WaitTime);
        }

        protected override void OnFinish(bool forceClean)
        {
        }
    }
}
