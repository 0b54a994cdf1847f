namespace Ixberex
{
    /// <summary>
    /// A piece of saved data that reports its changes to a recorder.
    /// </summary>
    public abstract class DataDirtyHandler
    {
        protected DataDirtyRecorder m_Recorder;

        internal DataDirtyRecorder recorder
        {
            get { return m_Recorder; }
        }

        public void SetDirtyRecorder(DataDirtyRecorder recorder)
        {
            m_Recorder = recorder;
        }

        public void SetDataDirty()
        {
            if (m_Recorder != null)
            {
                m_Recorder.SetDirty();
            }
        }
    }
}
