using System;

namespace Ixberex
{
    /// <summary>
    /// The dark layer of a guide step. It opens on top and hands its sorting order to the opener's
    /// Action&lt;int&gt; (args[0]), which lifts the lit nodes above it.
    /// </summary>
    public class HighlightMaskPanel : AbstractPanel
    {
        protected override void OnPanelOpen(params object[] args)
        {
            Action<int> cb = args.Length > 0 ? args[0] as Action<int> : null;
            if (cb != null)
            {
                cb(sortingOrder);
            }
        }
    }
}
