/*
 * Acts as a trigger that always reports ready. Start holds on to the callback and Stop releases
 * it, and the class never calls it.
 */
using System;
using Ixberex;

namespace SydaTia.Game
{
    public class RewardBeginTrigger : ITrigger
    {
        public bool isReady
        {
            get { return true; }
        }

        protected Action<bool, ITrigger> m_Listener;

         public void SetParam(object[] param)
         {
         }
         
         public void Start(Action<bool, ITrigger> l)
         {
             m_Listener = l;
         }
         
         public void Stop()
         {
             m_Listener = null;
         }
    }
}
