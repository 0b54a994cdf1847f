namespace Ixberex
{
    /// <summary>
    /// A plain row of a list view.
    /// </summary>
    public class UListItemView : IUListItemView
    {
    }
}
