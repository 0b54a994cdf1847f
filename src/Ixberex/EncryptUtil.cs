/*
 * Hashes text with MD5 and writes the digest as hexadecimal text.
 */
using System.Security.Cryptography;
using System.Text;

namespace Ixberex
{
    public static class EncryptUtil
    {
        /// <summary>
        /// MD5 of the UTF-8 text as 32 lower-case hex digits.
        /// </summary>
        public static string Md532(string value)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(value));
                StringBuilder sb = new StringBuilder(32);
                foreach (byte b in hash)
                {
                    // "x2" gives two lower-case hex digits per byte, so the 16-byte digest becomes
                    // 32 characters.
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}
