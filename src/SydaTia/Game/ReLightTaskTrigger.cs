/*
 * Acts as a trigger whose isReady is always true. Start keeps the given callback and Stop clears
 * it, and nothing in the class invokes it.
 */
using System;
using SydaTia.Game;
using Ixberex;

namespace SydaTia.Game
{
    public class ReLightTaskTrigger : ITrigger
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
