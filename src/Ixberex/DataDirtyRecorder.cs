namespace Ixberex
{
    /// <summary>
    /// Shared by the pieces of one saved data class: any piece marked dirty makes it due to save.
    /// </summary>
    public class DataDirtyRecorder
    {
        private bool m_IsDirty;

        public bool isDirty
        {
            get { return m_IsDirty; }
        }

        public void SetDirty()
        {
            m_IsDirty = true;
        }

        public void ClearDirty()
        {
            m_IsDirty = false;
        }
    }
}
