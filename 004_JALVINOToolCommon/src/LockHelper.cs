using EVMETOR.Core.Utils;

namespace JALVINO.Tool.Common
{
    /// <summary>
    /// 加密锁/注册帮助类。
    /// The registration-key algorithm is not in the code: this is a plain stand-in whose
    /// ValidateRegisterKey refuses every key. DESDecrypt reads the password that the installer
    /// writes with SIEncrypt.DESEncrypt, through SIEncrypt's default key.
    /// </summary>
    public class LockHelper
    {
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
            return SIEncrypt.DESDecrypt(encryptedValue);
        }
    }
}
