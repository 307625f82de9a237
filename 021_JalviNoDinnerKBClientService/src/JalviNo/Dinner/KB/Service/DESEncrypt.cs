/*
 * Encrypts and decrypts text with DES for the config files, writing the ciphertext as uppercase
 * hexadecimal pairs rather than Base64. The key and the IV are both the first eight characters of
 * the uppercase MD5 hex digest of the key string, produced by
 * FormsAuthentication.HashPasswordForStoringInConfigFile. Text is converted with Encoding.Default,
 * the machine's ANSI code page under .NET Framework, so a file must be decrypted under the same
 * code page it was written with.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Web.Security;
using System.IO;
using JalviNo.Dinner.KB.ClientService;

namespace  JalviNo.Dinner.KB.Service
{
    public class DESEncrypt
    {
        public static string Encrypt(string Text)
        {
            return Encrypt(Text, "CONFIG_KEY_PLACEHOLDER");
        }

        public static string Encrypt(string Text, string sKey)
        {
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            byte[] inputByteArray;
            inputByteArray = Encoding.Default.GetBytes(Text);
            // Eight hex characters give exactly the eight ASCII bytes DES needs; the IV on the
            // next line is computed the same way and so equals the key.
            des.Key = ASCIIEncoding.ASCII.GetBytes(System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(sKey, "md5").Substring(0, 8));
            des.IV = ASCIIEncoding.ASCII.GetBytes(System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(sKey, "md5").Substring(0, 8));
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            cs.FlushFinalBlock();
            StringBuilder ret = new StringBuilder();
            foreach (byte b in ms.ToArray())
            {
                // Each byte becomes two uppercase hex digits, for example 0x0A becomes '0A', so
                // the output is twice as long as the ciphertext.
                ret.AppendFormat("{0:X2}", b);
            }
            return ret.ToString();
        }

        /// <summary>
        /// 解密数据
        /// </summary>
        /// <param name="Text"></param>
        /// <returns></returns>
        public static string Decrypt(string Text)
        {
            return Decrypt(Text, "CONFIG_KEY_PLACEHOLDER");
        }

        /// <summary>
        /// 解密数据
        /// </summary>
        /// <param name="Text"></param>
        /// <param name="sKey"></param>
        /// <returns></returns>
        public static string Decrypt(string Text, string sKey)
        {
            // Empty or null input returns an empty string without any decryption.
            if (string.IsNullOrEmpty(Text))
            {
                return "";
            }
            try
            {
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                int len;
                // Reverses the hex encoding: each pair of characters, read in base 16, becomes one
                // byte, so 'A1' becomes 161; an odd trailing character is dropped.
                len = Text.Length / 2;
                byte[] inputByteArray = new byte[len];
                int x, i;
                for (x = 0; x < len; x++)
                {
                    i = Convert.ToInt32(Text.Substring(x * 2, 2), 16);
                    inputByteArray[x] = (byte)i;
                }

                des.Key = ASCIIEncoding.ASCII.GetBytes(System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(sKey, "md5").Substring(0, 8));
                des.IV = ASCIIEncoding.ASCII.GetBytes(System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(sKey, "md5").Substring(0, 8));

                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                cs.FlushFinalBlock();
                return Encoding.Default.GetString(ms.ToArray());
            }
            catch (Exception ex)
            {
                // The failure is logged together with the input text, then a new exception is
                // thrown, which the ConfigMgr getters catch.
                ClientLogger.Error(Text + "解密失败！");

                throw new Exception("解密失败！");
            }
        }

    }
}
