/*
 * Builds the encrypted V2 request and classifies gateway messages. V2MakeModel serializes k/v/r
 * and RSA-encrypts it with the public key from RsaPublicKeyInfo. It then AES-encrypts the trade
 * JSON with SPayApply_AES, using k as the key and v as the IV, so both must satisfy that class's
 * byte-length rules. RsaEncrypt reads the DER public key by hand through ReadHeader and ReadInt.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using DalreVo;
using Jalvino.V2Https;
using Newtonsoft.Json;

namespace LibBarcodePay
{
    public static class WxUtil
    {
        /// <summary>
        /// 生成 V2 接口请求：k/v/r 用 RSA 公钥加密，交易数据用 k/v 做 AES 加密
        /// </summary>
        public static V2ReqModel V2MakeModel(WxPayInfo pay, f_req_rsp_model frr, MyTradeType tradeType = MyTradeType.payquery)
        {
            req_rsa_model rsa = new req_rsa_model() { k = frr.k, v = frr.v, r = frr.r };
            req_aes_model aes = new req_aes_model()
            {
                random_str_b = frr.random_str_b,
                timestamp = DateTime.Now.ToString("yyyyMMddHHmmss"),
                total_amount = pay.total_fee.ToString(),
                auth_code = tradeType == MyTradeType.pay ? pay.auth_code : null,
                app_id = pay.appid,
                out_trade_no = pay.out_trade_no
            };
            return new V2ReqModel()
            {
                rsa_index = RsaPublicKeyInfo.GetRsaIndex(),
                rsa_data = RsaEncrypt(JsonConvert.SerializeObject(rsa)),
                aes_data = SPayApply_AES.Encrypt(JsonConvert.SerializeObject(aes), frr.k, frr.v),
                out_trade_no = pay.out_trade_no,
                auth_code = pay.auth_code,
                sub_appid = pay.sub_appid,
                goods_detail = pay.goods_detail
            };
        }

        /// <summary>
        /// 服务端返回的信息表明结果不确定（超时、响应头异常）
        /// </summary>
        public static bool ContainsSpecMsg(string msg)
        {
            if (string.IsNullOrEmpty(msg)) return false;
            string m = msg.ToLower();
            // The English checks use the lower-cased text, while "超时" is checked on the original.
            // Because "time" and "out" may appear anywhere, both "Read Timeout" and "timed out"
            // return true.
            return m.Contains("responseheader") || msg.Contains("超时") || (m.Contains("time") && m.Contains("out"));
        }

        private static string RsaEncrypt(string text)
        {
            // 公钥为 X.509 SubjectPublicKeyInfo（DER）：取出其中的 modulus 与 exponent
            byte[] der = Convert.FromBase64String(RsaPublicKeyInfo.GetRsaPublicKey());
            int pos = 0;
            ReadHeader(der, ref pos);                 // SEQUENCE
            int algLen = ReadHeader(der, ref pos);    // AlgorithmIdentifier
            // The algorithm identifier is skipped without inspecting it.
            pos += algLen;
            ReadHeader(der, ref pos); pos++;          // BIT STRING 及未用位数
            ReadHeader(der, ref pos);                 // RSAPublicKey SEQUENCE
            RSAParameters p = new RSAParameters();
            p.Modulus = ReadInt(der, ref pos);
            p.Exponent = ReadInt(der, ref pos);
            // Encrypt with false uses PKCS#1 v1.5 padding, so the data may be at most the key size
            // in bytes minus 11: 117 bytes for a 1024-bit key, 245 for 2048.
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.ImportParameters(p);
                // Encoding.GetEncoding throws when the charset name from RsaPublicKeyInfo is not
                // known.
                byte[] data = Encoding.GetEncoding(RsaPublicKeyInfo.GetRsaCharset()).GetBytes(text);
                return Convert.ToBase64String(rsa.Encrypt(data, false));
            }
        }

        /// <summary>
        /// Skips the tag byte, then reads the length and leaves pos at the first content byte. A
        /// byte below 0x80 is the length itself; above it, the low bits count the length bytes that
        /// follow, so 0x82 0x01 0x0A gives 266.
        /// </summary>
        private static int ReadHeader(byte[] der, ref int pos)
        {
            pos++;
            int len = der[pos++];
            if (len > 0x80)
            {
                int n = len & 0x7f;
                len = 0;
                while (n-- > 0) len = (len << 8) | der[pos++];
            }
            return len;
        }

        /// <summary>
        /// Reads one INTEGER, moves pos past its content and drops leading zero bytes while keeping
        /// at least one. A 2048-bit modulus stored as 257 bytes with a leading 00 comes out as 256
        /// bytes; an exponent of 01 00 01 is unchanged.
        /// </summary>
        private static byte[] ReadInt(byte[] der, ref int pos)
        {
            int len = ReadHeader(der, ref pos);
            int start = pos;
            pos += len;
            while (der[start] == 0 && len > 1) { start++; len--; }
            byte[] b = new byte[len];
            Array.Copy(der, start, b, 0, len);
            return b;
        }
    }
}
