using System;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// A list of rows: SetDataCount shows that many and has the cell renderer fill each with
    /// (row, index).
    /// </summary>
    public interface IUListView
    {
        void SetCellRenderer(Action<Transform, int> renderer);
        void SetDataCount(int count);
    }
}
