namespace Ixberex
{
    /// <summary>
    /// Keeps the loader that the gameplay effects load from.
    /// </summary>
    public class EffectControl : TMonoSingleton<EffectControl>
    {
        private ResLoader m_Loader;

        public void InitEffectControl(ResLoader loader)
        {
            m_Loader = loader;
        }
    }
}
