using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Finds a node of the open UI for a guide step; null while it is not there.
    /// </summary>
    public interface IUINodeFinder
    {
        Transform FindNode();
    }
}
