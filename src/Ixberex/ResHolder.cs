namespace Ixberex
{
    /// <summary>
    /// Holds the common assets for the whole run: AddRes queues a name on its loader.
    /// </summary>
    public class ResHolder : TSingleton<ResHolder>
    {
        private ResLoader m_Loader = ResLoader.Allocate("ResHolder");

        public ResLoader loader
        {
            get { return m_Loader; }
        }

        public void AddRes(string name)
        {
            m_Loader.Add2Load(name);
        }
    }
}
