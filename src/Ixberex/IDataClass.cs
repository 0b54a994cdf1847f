namespace Ixberex
{
    /// <summary>
    /// A whole saved data class: InitWithEmptyData runs when nothing is saved yet, then
    /// OnDataLoadFinish runs after every load.
    /// </summary>
    public abstract class IDataClass : DataDirtyHandler
    {
        public virtual void InitWithEmptyData()
        {
        }

        public virtual void OnDataLoadFinish()
        {
        }
    }
}
