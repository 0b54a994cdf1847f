using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// A component of GameMgr: made by AddCom, awoken at once, then ticked with the frame loop.
    /// </summary>
    public abstract class AbstractModule
    {
        private MonoBehaviour m_Actor;

        public MonoBehaviour actor
        {
            get { return m_Actor; }
        }

        public void Attach(MonoBehaviour actor)
        {
            m_Actor = actor;
            OnComAwake();
        }

        protected virtual void OnComAwake()
        {
        }

        public virtual void OnComUpdate(float dt)
        {
        }

        public virtual void OnComLateUpdate(float dt)
        {
        }
    }
}
