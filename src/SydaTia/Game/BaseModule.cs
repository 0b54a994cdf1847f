namespace SydaTia.Game
{
    /// <summary>
    /// An activity module held by ActivityModuleMgr, which ticks it once a frame.
    /// </summary>
    public abstract class BaseModule
    {
        public virtual void Tick()
        {
        }
    }
}
