/*
 * Amount encryption helpers that delegate to a LibRequest instance, created and disposed on each
 * call. The decrypted result is checked against the same -99999999 failure value and rounded to
 * two places, as in ServerApi.AmountDecrypt.
 */
using JALVINO.MobilePOS.Common;
using JALVINO.MobilePOS.Models;
using System;
using System.Collections.Concurrent;
using WebLibrary;

namespace JALVINO.MobilePOS.Common
{
    public class EVMETORCommunicateEncrypt
    {
        /// <summary>
        /// 充值金额加密
        /// </summary>
        /// <param name="amt"></param>
        /// <returns></returns>
        public static string EncryptAmount(decimal amt)
        {
            string _amt = string.Empty;
            using (LibRequest lr = new LibRequest())
            {
                try
                {
                    // Any exception from the call is replaced by an ApplicationException with a
                    // fixed message, and the original exception is dropped.
                    _amt = lr.of_amt_encrypt(amt);
                }
                catch (Exception)
                {
                    throw new ApplicationException("充值金额加密发生异常！");
                }
            }
            return _amt;
        }

        /// <summary>
        /// 充值金额解密
        /// </summary>
        /// <param name="sourceValue"></param>
        /// <returns></returns>
        public static decimal DecryptAmount(string sourceValue)
        {
            // null is passed on as an empty string. Exceptions from the call below are not wrapped
            // here.
            sourceValue = sourceValue ?? "";
            decimal res = 0.0M;
            using (LibRequest lr = new LibRequest())
            {
                res = lr.of_amt_decrypt(sourceValue);
            }
            // -99999999 means failure; any other result is rounded to two places with banker's
            // rounding.
            if (res == -99999999) throw new ApplicationException("充值金额解密发生异常！");
            decimal value = Math.Round(res, 2);
            return value;
        }
    }
}
