/*
 * Subclasses fill the queue from InitExechuteContainer, which runs once when the module is
 * attached. OnComUpdate then drives the node at the head of the queue.
 */
using System.Collections.Generic;

namespace Ixberex
{
    /// <summary>
    /// Runs its nodes one after another, one tick at a time, in the order they were appended.
    /// </summary>
    public abstract class AbstractStartProcess : AbstractModule
    {
        private Queue<ExecuteNode> m_Nodes = new Queue<ExecuteNode>();
        private ExecuteNode m_Current;

        public bool isFinish
        {
            // This is also true before anything has been appended.
            get { return m_Current == null && m_Nodes.Count == 0; }
        }

        protected void Append(ExecuteNode node)
        {
            m_Nodes.Enqueue(node);
        }

        protected virtual void InitExechuteContainer()
        {
        }

        protected override void OnComAwake()
        {
            InitExechuteContainer();
        }

        public override void OnComUpdate(float dt)
        {
            if (m_Current == null)
            {
                if (m_Nodes.Count == 0)
                {
                    return;
                }
                m_Current = m_Nodes.Dequeue();
                // A node begins and executes in the same tick. If it is already finished after
                // OnBegin, OnExecute is skipped and the next node begins on the following tick.
                m_Current.OnBegin();
            }
            if (!m_Current.isFinish)
            {
                m_Current.OnExecute();
            }
            if (m_Current.isFinish)
            {
                // Clearing the current node lets the next tick dequeue the next one.
                m_Current = null;
            }
        }
    }
}
