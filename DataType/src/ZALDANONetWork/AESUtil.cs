using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace ZALDANONetWork
{
    /// <summary>
    /// AES-256 (ECB, PKCS7) with the key's UTF-8 bytes padded with zeros to 32 bytes, as Base64;
    /// and the MD5 hex digest the service takes passwords as.
    /// </summary>
    public class AESUtil
    {
        private static ICryptoTransform GetTransform(string key, bool encrypt)
        {
            Aes aes = Aes.Create();
            byte[] keyBytes = new byte[32];
            byte[] raw = Encoding.UTF8.GetBytes(key ?? "");
            Array.Copy(raw, keyBytes, Math.Min(raw.Length, 32));
            aes.Key = keyBytes;
            aes.Mode = CipherMode.ECB;
            aes.Padding = PaddingMode.PKCS7;
            return encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor();
        }

        /// <summary>
        /// Null when plain is null.
        /// </summary>
        public static string AesEncrypt(string plain, string key)
        {
            if (plain == null)
                return null;
            byte[] data = Encoding.UTF8.GetBytes(plain);
            return Convert.ToBase64String(GetTransform(key, true).TransformFinalBlock(data, 0, data.Length));
        }

        /// <summary>
        /// Null when cipher is empty or not a cipher text of this key.
        /// </summary>
        public static string AesDecrypt(string cipher, string key)
        {
            try
            {
                byte[] data = Convert.FromBase64String(cipher);
                return data.Length == 0 ? null : Encoding.UTF8.GetString(GetTransform(key, false).TransformFinalBlock(data, 0, data.Length));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Lower-case hex MD5 of the UTF-8 text.
        /// </summary>
        public static string GetMd5Hash(string input)
        {
            using (MD5 md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input ?? "")).Select(b => b.ToString("x2")));
        }
    }
}
