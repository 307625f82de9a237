// Replacement of the vendor crypto library WebLibrary.LibRequest (not served), written from its callers
// in 007, 013 and 027. The amount and string ciphers are reversible ciphers of this project's own; they
// read only what they wrote. The licence-service calls (request/response crypto and signing) always refuse.
using System;
using System.Globalization;
using System.Text;

namespace WebLibrary
{
    public class LibRequest : IDisposable
    {
        /// <summary>解密失败时返回的金额</summary>
        public const decimal AmountError = -99999999m;

        private static readonly byte[] Key = Encoding.ASCII.GetBytes("LibRequest");

        public string of_amt_encrypt(decimal amount)
        {
            return Hex(Mask(Encoding.ASCII.GetBytes(amount.ToString("0.00", CultureInfo.InvariantCulture))));
        }

        public decimal of_amt_decrypt(string text)
        {
            try
            {
                return decimal.Parse(Encoding.ASCII.GetString(Mask(Unhex(text))), NumberStyles.Number, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return AmountError;
            }
        }

        public string strEncrypt2004(string s) { return Convert.ToBase64String(Mask(Encoding.UTF8.GetBytes(s ?? ""))); }

        public string strDecrypt2004(string s) { return Encoding.UTF8.GetString(Mask(Convert.FromBase64String(s ?? ""))); }

        public string IsscyEncrypt(string s) { return strEncrypt2004(s); }

        public string IsscyDecrypt(string s) { return strDecrypt2004(s); }

        /// <summary>许可服务器信息；本替代品不连接许可服务</summary>
        public void ServerInfo(string host, string address, string database) { }

        public string EncryptRequest(string s) { throw Refused(); }

        public string DecryptResponse(string s) { throw Refused(); }

        public string DecryptResponse(string s1, string s2) { throw Refused(); }

        public string SignData(string s) { throw Refused(); }

        public void Dispose() { }

        private static Exception Refused()
        {
            return new InvalidOperationException("licence service refused the request");
        }

        private static byte[] Mask(byte[] data)
        {
            var result = new byte[data.Length];
            for (int i = 0; i < data.Length; i++) result[i] = (byte)(data[i] ^ Key[i % Key.Length] ^ (i * 31));
            return result;
        }

        private static string Hex(byte[] data)
        {
            var sb = new StringBuilder();
            foreach (var b in data) sb.Append(b.ToString("X2"));
            return sb.ToString();
        }

        private static byte[] Unhex(string text)
        {
            var data = new byte[text.Length / 2];
            for (int i = 0; i < data.Length; i++) data[i] = Convert.ToByte(text.Substring(i * 2, 2), 16);
            return data;
        }
    }
}
