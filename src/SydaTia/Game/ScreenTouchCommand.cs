/*
 * Finishes the guide step at the first touch start that EasyTouch reports anywhere on screen. The
 * handler is added at start and removed at finish, so later touches are ignored.
 */
using HedgehogTeam.EasyTouch;
using Ixberex;

namespace SydaTia.Game
{
    public class ScreenTouchCommand : AbstractGuideCommand
    {
        public override void SetParam(object[] pv)
        {
            
        }

        protected override void OnStart()
        {
           EasyTouch.On_TouchStart += OnTouchStart;
        }

        protected override void OnFinish(bool forceClean)
        {
            EasyTouch.On_TouchStart -= OnTouchStart;
        }
        
        private void OnTouchStart(Gesture ges)
        {
            FinishStep();
        }
    }
}
