namespace Ixberex
{
    /// <summary>
    /// The dark layer that a popup opens below itself with OpenDependPanel; it closes with it.
    /// </summary>
    public class MaskPanel : AbstractPanel
    {
    }
}
