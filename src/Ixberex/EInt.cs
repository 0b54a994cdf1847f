namespace Ixberex
{
    /// <summary>
    /// Int used by table rows and saved data (DataClassHandler saves it as a plain int). The
    /// project gives no obfuscation key, so the value is held plainly.
    /// </summary>
    public struct EInt
    {
        private int m_Value;

        public static implicit operator EInt(int v)
        {
            EInt e = new EInt();
            e.m_Value = v;
            return e;
        }

        public static implicit operator int(EInt v)
        {
            return v.m_Value;
        }
    }
}
