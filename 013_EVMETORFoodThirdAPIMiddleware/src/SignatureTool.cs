/*
 * Verifies RSA signatures against a PEM public key and decrypts AES data, converting text to bytes
 * with a charset the caller names. A small DER reader in RSAPemExtensions walks
 * SubjectPublicKeyInfo down to the modulus and exponent and imports them.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace EVMETOR.Food.ThirdAPI.Middleware
{
    /// <summary>
    /// 验签与解密：RSA 公钥（PEM 或其 Base64 正文）验签，AES-CBC 解密
    /// </summary>
    public static class SignatureTool
    {
        public static bool RSACheckContent(string content, string sign, string publicKey, string charset, string signType, bool keyFromFile)
        {
            try
            {
                // When keyFromFile is set, publicKey holds a path and is replaced by the file's
                // text.
                if (keyFromFile) publicKey = File.ReadAllText(publicKey);
                using (var rsa = new RSACryptoServiceProvider { PersistKeyInCsp = false })
                {
                    rsa.LoadPublicKeyPEM(publicKey);
                    // signType is passed as the hash algorithm name, such as SHA256. Any error,
                    // including a bad key, charset or Base64 signature, returns false.
                    return rsa.VerifyData(Encoding.GetEncoding(charset).GetBytes(content), signType, Convert.FromBase64String(sign));
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static string AESDecrypt(string data, string charset, string key, string iv)
        {
            var encoding = Encoding.GetEncoding(charset);
            using (var aes = Aes.Create())
            {
                // Key and IV are the charset bytes of the strings, so the key must be 16, 24 or 32
                // bytes and the IV 16 bytes. Aes.Create defaults to CBC with PKCS7 padding. Unlike
                // RSACheckContent, errors here propagate to the caller.
                aes.Key = encoding.GetBytes(key);
                aes.IV = encoding.GetBytes(iv);
                byte[] cipher = Convert.FromBase64String(data);
                return encoding.GetString(aes.CreateDecryptor().TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }
    }

    public static class RSAPemExtensions
    {
        /// <summary>
        /// 载入 PEM（SubjectPublicKeyInfo）格式的 RSA 公钥
        /// </summary>
        public static void LoadPublicKeyPEM(this RSACryptoServiceProvider rsa, string pem)
        {
            // Removing the BEGIN/END lines and all whitespace lets both full PEM text and bare
            // Base64 work.
            byte[] der = Convert.FromBase64String(Regex.Replace(pem, @"-----[^-]+-----|\s", ""));
            int pos = 0;
            ReadHeader(der, ref pos, 0x30);                 // SubjectPublicKeyInfo
            int algorithm = ReadHeader(der, ref pos, 0x30); // AlgorithmIdentifier
            pos += algorithm;
            ReadHeader(der, ref pos, 0x03);                 // BIT STRING
            pos++;                                          // 未用位数
            ReadHeader(der, ref pos, 0x30);                 // RSAPublicKey
            var p = new RSAParameters { Modulus = ReadInteger(der, ref pos), Exponent = ReadInteger(der, ref pos) };
            rsa.ImportParameters(p);
        }

        private static int ReadHeader(byte[] der, ref int pos, byte tag)
        {
            if (der[pos++] != tag) throw new CryptographicException("PEM 公钥格式错误");
            int len = der[pos++];
            // In DER, a first length byte up to 0x7F is the length itself. Above 0x80, its low
            // seven bits count the length bytes that follow. For example, 82 01 0A means two
            // bytes, giving 0x010A = 266.
            if (len > 0x80)
            {
                int n = len & 0x7F;
                len = 0;
                while (n-- > 0) len = (len << 8) | der[pos++];
            }
            return len;
        }

        private static byte[] ReadInteger(byte[] der, ref int pos)
        {
            int len = ReadHeader(der, ref pos, 0x02);
            int start = pos;
            pos += len;
            // DER adds a leading zero when an integer's top bit is set. Those zeros are dropped
            // because RSAParameters takes unsigned big-endian bytes, and at least one byte is
            // always kept.
            while (len > 1 && der[start] == 0) { start++; len--; }
            var value = new byte[len];
            Array.Copy(der, start, value, 0, len);
            return value;
        }
    }
}
