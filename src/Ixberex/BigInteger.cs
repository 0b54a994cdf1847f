/*
 * Wraps System.Numerics.BigInteger in an immutable class: each operator unwraps its operands,
 * computes, and wraps the result in a new instance. Parsing and printing use the invariant
 * culture, and equality compares values.
 */
using System.Globalization;

namespace Ixberex
{
    /// <summary>
    /// Whole number of any size for gas and points, a reference type so an unset value is null.
    /// </summary>
    public class BigInteger
    {
        private readonly System.Numerics.BigInteger m_Value;

        public BigInteger(string value)
        {
            // NumberStyles.Integer allows surrounding white space and a leading sign only. "1,000"
            // or "1.5" throws FormatException, and null throws ArgumentNullException.
            m_Value = System.Numerics.BigInteger.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        private BigInteger(System.Numerics.BigInteger value)
        {
            m_Value = value;
        }

        public static implicit operator BigInteger(int value)
        {
            // The implicit int and long conversions let literals mix directly with BigInteger in
            // arithmetic and comparisons.
            return new BigInteger(value);
        }

        public static implicit operator BigInteger(long value)
        {
            return new BigInteger(value);
        }

        public static explicit operator BigInteger(double value)
        {
            // The fraction is dropped, so (BigInteger)2.9 is 2 and (BigInteger)-2.9 is -2; NaN or
            // infinity throws OverflowException.
            return new BigInteger(new System.Numerics.BigInteger(value));
        }

        public static BigInteger operator +(BigInteger a, BigInteger b)
        {
            // Unlike == and !=, the arithmetic and ordering operators read m_Value on both
            // operands, so a null operand throws NullReferenceException.
            return new BigInteger(a.m_Value + b.m_Value);
        }

        public static BigInteger operator -(BigInteger a, BigInteger b)
        {
            return new BigInteger(a.m_Value - b.m_Value);
        }

        public static BigInteger operator -(BigInteger a)
        {
            return new BigInteger(-a.m_Value);
        }

        public static BigInteger operator *(BigInteger a, BigInteger b)
        {
            return new BigInteger(a.m_Value * b.m_Value);
        }

        public static BigInteger operator /(BigInteger a, BigInteger b)
        {
            // Division truncates toward zero: 7 / 2 is 3 and -7 / 2 is -3. A zero divisor throws
            // DivideByZeroException.
            return new BigInteger(a.m_Value / b.m_Value);
        }

        public static bool operator <(BigInteger a, BigInteger b)
        {
            return a.m_Value < b.m_Value;
        }

        public static bool operator >(BigInteger a, BigInteger b)
        {
            return a.m_Value > b.m_Value;
        }

        public static bool operator <=(BigInteger a, BigInteger b)
        {
            return a.m_Value <= b.m_Value;
        }

        public static bool operator >=(BigInteger a, BigInteger b)
        {
            return a.m_Value >= b.m_Value;
        }

        public static bool operator ==(BigInteger a, BigInteger b)
        {
            // The same reference, including two nulls, is equal.
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return false;
            }
            return a.m_Value == b.m_Value;
        }

        public static bool operator !=(BigInteger a, BigInteger b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            BigInteger other = obj as BigInteger;
            // A boxed int is not a BigInteger, so Equals(5) is false even when the value is 5.
            return !ReferenceEquals(other, null) && m_Value == other.m_Value;
        }

        public override int GetHashCode()
        {
            // The hash comes from the value, so values equal under Equals hash alike.
            return m_Value.GetHashCode();
        }

        public override string ToString()
        {
            // Negative values start with "-" and have no group separators, which BigToShortString
            // relies on when it strips the sign.
            return m_Value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
