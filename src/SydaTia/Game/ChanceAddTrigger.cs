/*
 * Acts as a trigger that is always ready. Start stores the callback and Stop drops it. The event
 * handler reports true once and then clears the callback, so any later call returns early.
 */
using System;
using Ixberex;

namespace SydaTia.Game
{
    public class ChanceAddTrigger : ITrigger
    {
        public bool isReady
        {
            get { return true; }
        }

        protected Action<bool, ITrigger> m_Listener;
        
        private int m_NeedTaskId;
        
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
         
         /// <summary>
         /// Because isReady is always true, the handler reaches the true branch and clears
         /// m_Listener before returning.
         /// </summary>
         private void OnEventListerner(int key, params object[] args)
         {
             if (null == m_Listener)
             {
                 return;
             }

             if (isReady)
             {
                 m_Listener(true, this);
                 m_Listener = null;
                 return;
             }

             m_Listener(false, this);
         }
    }
}
