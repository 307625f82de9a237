using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace JALVINO.Tool.Common
{
    /// <summary>
    /// 加密锁/注册帮助类。
    /// The registration-key algorithm is not in the code: this is a plain stand-in whose
    /// ValidateRegisterKey refuses every key. DESDecrypt reads the password that the installer
    /// writes with SIEncrypt.DESEncrypt (same key and scheme).
    /// </summary>
    public class LockHelper
    {
        private static string desKey = "DES_KEY_PLACEHOLDER";

        public static void InitVar()
        {
        }

        public static bool ValidateRegisterKey(string key, string code)
        {
            return false;
        }

        /// <summary>
        /// DES解密字符串，失败返回空字串
        /// </summary>
        public static string DESDecrypt(string encryptedValue)
        {
            try
            {
                string key = (desKey + "12345678").Substring(0, 8);
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                des.Key = Encoding.UTF8.GetBytes(key);
                des.IV = Encoding.UTF8.GetBytes(key);
                byte[] inData = Convert.FromBase64String(encryptedValue);
                MemoryStream mStream = new MemoryStream();
                CryptoStream cStream = new CryptoStream(mStream, des.CreateDecryptor(), CryptoStreamMode.Write);
                cStream.Write(inData, 0, inData.Length);
                cStream.FlushFinalBlock();
                return Encoding.UTF8.GetString(mStream.ToArray());
            }
            catch
            {
            }
            return "";
        }
    }
}
