/*
 * Encrypts and decrypts DES to and from Base64 text, using the key bytes also as the IV, so equal
 * plaintext and key always give equal ciphertext. Member amounts are decrypted through LibRequest
 * instead.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace EVMETOR.Core.Utils
{
    /// <summary>
    /// 加解密辅助类
    /// </summary>
    public static partial class SIEncrypt
    {
        /// <summary>
        /// DES 加密，结果为 Base64；密钥取前 8 字节（不足补零），同时作为向量
        /// </summary>
        public static string DESEncrypt(string text, string key)
        {
            using (var des = CreateDes(key))
            {
                return Convert.ToBase64String(Transform(des.CreateEncryptor(), Encoding.UTF8.GetBytes(text ?? "")));
            }
        }

        public static string DESDecrypt(string text, string key)
        {
            using (var des = CreateDes(key))
            {
                // Text that is not valid Base64 makes FromBase64String throw FormatException,
                // which this overload passes on to the caller.
                return Encoding.UTF8.GetString(Transform(des.CreateDecryptor(), Convert.FromBase64String(text ?? "")));
            }
        }

        /// <summary>
        /// 会员金额解密（金额密文由 LibRequest 生成）
        /// </summary>
        public static decimal MdecryptForVip(string text)
        {
            using (var lib = new WebLibrary.LibRequest())
            {
                return lib.of_amt_decrypt(text);
            }
        }

        private static DES CreateDes(string key)
        {
            var bytes = new byte[8];
            var keyBytes = Encoding.UTF8.GetBytes(key ?? "");
            // Example: key "abc" gives bytes 61 62 63 followed by five zero bytes; anything past 8
            // bytes is ignored.
            Array.Copy(keyBytes, bytes, Math.Min(8, keyBytes.Length));
            var des = DES.Create();
            des.Key = bytes;
            des.IV = bytes;
            return des;
        }

        private static byte[] Transform(ICryptoTransform transform, byte[] data)
        {
            using (var ms = new MemoryStream())
            using (var cs = new CryptoStream(ms, transform, CryptoStreamMode.Write))
            {
                cs.Write(data, 0, data.Length);
                // FlushFinalBlock writes the padded last block before the stream is read;
                // otherwise the tail of the output would be missing.
                cs.FlushFinalBlock();
                return ms.ToArray();
            }
        }
    }
}
