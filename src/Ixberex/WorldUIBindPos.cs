using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Base of the UI pieces that are shown at a place of the game world.
    /// </summary>
    public abstract class WorldUIBindPos : MonoBehaviour
    {
    }
}
