using System;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// A list of rows: SetDataCount shows that many and has the cell renderer fill each with
    /// (row, index). A component, so that a view fills a field of this type.
    /// </summary>
    public abstract class IUListView : MonoBehaviour
    {
        public abstract void SetCellRenderer(Action<Transform, int> renderer);
        public abstract void SetDataCount(int count);
    }
}
