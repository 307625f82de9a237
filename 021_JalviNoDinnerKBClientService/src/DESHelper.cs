/*
 * Protects text in two separate ways. One is DES encryption returning Base64, with a key string
 * padded and cut to eight characters. The other is amount encryption whose method is chosen by
 * ClientContext.instance.ProductCode. The one-argument DES methods use a fixed built-in key and
 * return an empty string for empty input, while the two-argument forms return an empty string on
 * any failure instead of throwing. MemAmountEncrypt and MemAmountDecrypt send an amount to a
 * native library, a database function, the Common.IssO2O helper or plain text conversion,
 * depending on which group of product codes matches. Unknown codes throw, so the same product code
 * must be in effect for both directions.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using Dapper;
using JalviNo.Dinner.KB.ClientMiddleWare;

namespace JalviNo.Dinner.KB.ClientService
{
    public class DESHelper
    {
        public static string DESEncrypt(string originalValue)
        {
            if (string.IsNullOrEmpty(originalValue))
            {
                return "";
            }
            return DESEncrypt(originalValue, "DES_KEY_PLACEHOLDER");
        }

        /// <summary>
        /// DES加密字符串
        /// </summary>
        /// <param name="originalValue">原始字符串</param>
        /// <param name="key">加密密钥</param>
        /// <returns></returns>
        public static string DESEncrypt(string originalValue, string key)
        {
            try
            {
                // Padding before cutting guarantees eight characters for DES's 8-byte key. A key
                // 'abc' becomes 'abc12345', and so does the IV; for a key of eight or more
                // characters, key and IV are both its first eight characters. If those characters
                // are non-ASCII, their UTF-8 bytes exceed eight, the Key setter throws and the
                // method returns an empty string.
                key += "12345678";
                string IV = key + "12345678";
                key = key.Substring(0, 8);
                IV = IV.Substring(0, 8);

                DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
                DES.Key = Encoding.UTF8.GetBytes(key);
                DES.IV = Encoding.UTF8.GetBytes(IV);

                ICryptoTransform desEncrypt = DES.CreateEncryptor();
                byte[] inData = Encoding.UTF8.GetBytes(originalValue);

                MemoryStream mStream = new MemoryStream();
                CryptoStream cStream = new CryptoStream(mStream, desEncrypt, CryptoStreamMode.Write);
                cStream.Write(inData, 0, inData.Length);
                // FlushFinalBlock writes the padded last block; without it the output would be
                // missing its final bytes and could not be decrypted.
                cStream.FlushFinalBlock();
                cStream.Close();

                return Convert.ToBase64String(mStream.ToArray());
            }
            catch { ;}
            // Reached only when something above threw, so an empty string from this overload
            // signals failure.
            return "";
        }

        /// <summary>
        /// DES解密字符串
        /// </summary>
        /// <param name="encryptedValue">加密过的字符串</param>
        /// <returns></returns>
        public static string DESDecrypt(string encryptedValue)
        {
            if (string.IsNullOrEmpty(encryptedValue))
            {
                return "";
            }
            return DESDecrypt(encryptedValue, "DES_KEY_PLACEHOLDER");
        }

        public static string DESDecrypt(string encryptedValue, string key)
        {
            try
            {
                key += "12345678";
                string IV = key + "12345678";
                // Derives the same key and IV as the encrypting overload, so a value decrypts only
                // with the key string it was encrypted with.
                key = key.Substring(0, 8);
                IV = IV.Substring(0, 8);

                DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
                DES.Key = Encoding.UTF8.GetBytes(key);
                DES.IV = Encoding.UTF8.GetBytes(IV);

                ICryptoTransform desDecrypt = DES.CreateDecryptor();
                // The input must be the Base64 output of DESEncrypt with the same key; anything
                // else ends in the catch and yields an empty string.
                byte[] inData = Convert.FromBase64String(encryptedValue);
                MemoryStream mStream = new MemoryStream();
                CryptoStream cStream = new CryptoStream(mStream, desDecrypt, CryptoStreamMode.Write);
                cStream.Write(inData, 0, inData.Length);
                cStream.FlushFinalBlock();
                cStream.Close();
                return Encoding.UTF8.GetString(mStream.ToArray());
            }
            catch { }

            return "";
        }

        //金额密钥
        public static string MemAmountEncrypt(decimal inputAmt)
        {
            // Each comparison lowercases the code first, so the match ignores case; a null
            // ProductCode throws NullReferenceException here.
            string prodeuct = ClientContext.instance.ProductCode;

            if (prodeuct.ToLower() == "issrestv6" || prodeuct.ToLower() == "issrestv8")
            {
                const uint sizes = 200;
                StringBuilder _sbBuffer = new StringBuilder((int)sizes);
                // The native routine writes its result into the 200-character buffer, which is
                // read back as the encrypted text.
                TON6AppContext.StringEncrypt(inputAmt.ToString(), _sbBuffer, (int)sizes);
                return _sbBuffer.ToString();
            }
            else if (prodeuct.ToLower() == "issfoodv6" || prodeuct.ToLower() == "isskyv6" || prodeuct.ToLower() == "issplazav5")
            {
                using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(ClientContext.instance.ConnectionString))
                {
                    // The amount is passed as a query parameter, and the database function does
                    // the encryption over this client's connection string.
                    string chsql = "select dbo.f_m_encrypt(@value)";

                    return conn.ExecuteScalar(chsql, new { value = inputAmt.ToString() }).ToString();
                }

            }
            else if (prodeuct.ToLower() == "isscyms3" || prodeuct.ToLower() == "isscymsbs3")
            {
                return Common.IssO2O.AmountEncrypt(decimal.Parse(inputAmt.ToString()));
            }
            else if (prodeuct.ToLower() == "okjkv13" || prodeuct.ToLower() == "okcyv13")
            {
                //新的金额不加密方式，添加了默认缺省的客户端程序自己去处理加密解密，不用webapi去加解密算法
                return inputAmt.ToString();
            }
            else
            {
                ClientLogger.Error("未支持的产品类型");
                // Unknown product codes are logged and rejected with an exception instead of
                // falling back to some default method.
                throw new Exception("未支持的产品类型");
            }
        }

        public static decimal MemAmountDecrypt(string inputStr)
        {
            {
                string prodeuct = ClientContext.instance.ProductCode;

                if (prodeuct.ToLower() == "issrestv6" || prodeuct.ToLower() == "issrestv8")
                {
                    const uint sizes = 200;
                    StringBuilder _sbBuffer = new StringBuilder((int)sizes);
                    TON6AppContext.StringDecrypt(inputStr, _sbBuffer, (int)sizes);
                    string rt = _sbBuffer.ToString();
                    // An empty native result is read as zero, so Convert.ToDecimal does not fail
                    // on empty text.
                    if (string.IsNullOrEmpty(rt))
                    {
                        rt = "0";
                    }
                    return Convert.ToDecimal(rt);
                }
                else if (prodeuct.ToLower() == "issfoodv6" || prodeuct.ToLower() == "isskyv6" || prodeuct.ToLower() == "issplazav5")
                {
                    using (System.Data.SqlClient.SqlConnection conn = new System.Data.SqlClient.SqlConnection(ClientContext.instance.ConnectionString))
                    {
                        string chsql = "select dbo.f_m_dencrypt(@value)";

                        return Convert.ToDecimal(conn.ExecuteScalar(chsql, new { value = inputStr }).ToString());

                    }
                }
                else if (prodeuct.ToLower() == "isscyms3" || prodeuct.ToLower() == "isscymsbs3")
                {
                    decimal testamt;
                    // Text that parses as zero, such as '0' or '0.00', returns 0 directly without
                    // calling AmountDecrypt.
                    if (decimal.TryParse(inputStr, out testamt) && testamt == 0M)
                    {

                        return 0;
                    }
                    else
                    {
                        return Common.IssO2O.AmountDecrypt(inputStr);

                    }
                }
                else if (prodeuct.ToLower() == "okjkv13" || prodeuct.ToLower() == "okcyv13")
                {
                    // Parsed with the current culture, for example '12.50' gives 12.50 where '.'
                    // is the decimal separator.
                    return Convert.ToDecimal(inputStr);
                }
                else
                {
                    ClientLogger.Error("未支持的产品类型");
                    throw new Exception("未支持的产品类型");
                }
            }
        }
    }
}
