namespace Ixberex
{
    /// <summary>
    /// One step of a start process: OnBegin once, then OnExecute every tick until isFinish.
    /// </summary>
    public abstract class ExecuteNode
    {
        public bool isFinish { get; set; }

        public virtual void OnBegin()
        {
        }

        public virtual void OnExecute()
        {
        }
    }
}
