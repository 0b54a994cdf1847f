using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// The logo shown while the start process runs; GameplayMgr closes it.
    /// </summary>
    public class LogoPanel : AbstractPanel
    {
    }
}
