/*
 * Converts UTF-8 text to and from Base64 and hashes bytes with MD5. Null or empty text passes
 * through both Base64 directions unchanged, so callers can chain them without checks.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace CommonUtility
{
    /// <summary>
    /// Base64 编码（UTF-8 文本）与 MD5 摘要
    /// </summary>
    public static class EnDecrypt
    {
        /// <summary>
        /// 空文本原样返回
        /// </summary>
        public static string EncryptBase64(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        public static string EncryptBase64(byte[] data)
        {
            return Convert.ToBase64String(data);
        }

        /// <summary>
        /// 空文本原样返回，非法 Base64 返回 null
        /// </summary>
        public static string DecryptBase64(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            try
            {
                // Only a FormatException from malformed Base64 is caught and turned into null.
                return Encoding.UTF8.GetString(Convert.FromBase64String(text));
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// MD5，32 位小写十六进制
        /// </summary>
        public static string EncryptMD5(byte[] data)
        {
            using (MD5 md5 = MD5.Create())
            {
                // BitConverter gives upper-case pairs joined by dashes, like "0A-1B". Removing the
                // dashes and lowering the case turns the 16 hash bytes into 32 lowercase hex
                // characters.
                return BitConverter.ToString(md5.ComputeHash(data)).Replace("-", "").ToLowerInvariant();
            }
        }
    }
}
