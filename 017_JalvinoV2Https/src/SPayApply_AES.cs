/*
 * Encrypts and decrypts strings for the V2 payment calls; both directions build their cipher
 * through Create, so mode, padding, key and IV always match between the two.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Jalvino.V2Https
{
    /// <summary>
    /// V2 支付接口的 AES：AES-CBC/PKCS7，key 与 iv 为 16 个字符（UTF-8），密文为 Base64。
    /// </summary>
    public static class SPayApply_AES
    {
        public static string Encrypt(string plain, string key, string iv)
        {
            using (var aes = Create(key, iv))
            using (var t = aes.CreateEncryptor())
            {
                // TransformFinalBlock pads and encrypts in one step; a 5-byte text fills one
                // 16-byte block, which becomes 24 Base64 characters.
                byte[] b = Encoding.UTF8.GetBytes(plain);
                return Convert.ToBase64String(t.TransformFinalBlock(b, 0, b.Length));
            }
        }

        public static string Decrypt(string cipher, string key, string iv)
        {
            using (var aes = Create(key, iv))
            using (var t = aes.CreateDecryptor())
            {
                // Input that isn't valid Base64 makes FromBase64String throw FormatException
                // before any decryption.
                byte[] b = Convert.FromBase64String(cipher);
                return Encoding.UTF8.GetString(t.TransformFinalBlock(b, 0, b.Length));
            }
        }

        private static Aes Create(string key, string iv)
        {
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            // Key and IV are taken as their UTF-8 bytes, so the byte count matters, not the
            // character count. The key must give 16, 24 or 32 bytes and the IV exactly 16, or
            // setting them throws; non-ASCII characters take several bytes each.
            aes.Key = Encoding.UTF8.GetBytes(key);
            aes.IV = Encoding.UTF8.GetBytes(iv);
            return aes;
        }
    }
}
