/*
 * Static wrappers that create a new LibRequest on each call and return its amount encryption or
 * decryption result unchanged.
 */
using WebLibrary;

namespace JalviNo.Dinner.KB.ClientService.Common
{
    /// <summary>
    /// 会员金额加解密（isscyms3 系列），交给 WebLibrary 的金额加密
    /// </summary>
    public class IssO2O
    {
        public static string AmountEncrypt(decimal amount)
        {
            return new LibRequest().of_amt_encrypt(amount);
        }

        public static decimal AmountDecrypt(string text)
        {
            return new LibRequest().of_amt_decrypt(text);
        }
    }
}
