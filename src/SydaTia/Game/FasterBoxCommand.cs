/*
 * Acts as a guide step whose parameter, start and finish hooks are all empty, so it never calls
 * FinishStep itself.
 */
using Ixberex;

namespace SydaTia.Game
{
    public class FasterBoxCommand : AbstractGuideCommand
    {
        public override void SetParam(object[] pv)
        {
            
        }

        protected override void OnStart()
        {
            
        }

        protected override void OnFinish(bool forceClean)
        {
           
        }
    }
}
