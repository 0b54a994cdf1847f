namespace Ixberex
{
    /// <summary>
    /// Float used by table rows. The project gives no obfuscation key, so the value is held
    /// plainly.
    /// </summary>
    public struct EFloat
    {
        private float m_Value;

        public static implicit operator EFloat(float v)
        {
            EFloat e = new EFloat();
            e.m_Value = v;
            return e;
        }

        public static implicit operator float(EFloat v)
        {
            return v.m_Value;
        }
    }
}
