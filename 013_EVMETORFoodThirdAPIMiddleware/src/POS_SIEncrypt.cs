/*
 * Pass-through to SIEncrypt.DESDecrypt, which supplies all of the decryption and failure
 * behaviour.
 */
using EVMETOR.Core.Utils;

namespace EVMETOR.Food.ThirdAPI.Middleware
{
    /// <summary>
    /// 配置中数据库用户名、密码的 DES 解密；解密失败返回空串
    /// </summary>
    public static class POS_SIEncrypt
    {
        public static string DESDecrypt(string text)
        {
            return SIEncrypt.DESDecrypt(text);
        }
    }
}
