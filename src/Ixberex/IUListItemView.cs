using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Base of the rows that a list view clones and fills.
    /// </summary>
    public class IUListItemView : MonoBehaviour
    {
    }
}
