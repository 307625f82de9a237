using System;

namespace EVMETOR.Core.Utils
{
    /// <summary>
    /// 默认密钥的 DES 加解密：屏幕安装程序（031）写配置密码，032 的 LockHelper 与 013 的 POS_SIEncrypt 用同一密钥读取
    /// </summary>
    public static partial class SIEncrypt
    {
        private const string DefaultKey = "DES_KEY_PLACEHOLDER";

        public static string DESEncrypt(string text)
        {
            return DESEncrypt(text, DefaultKey);
        }

        /// <summary>
        /// 解密失败（或为空）时返回空串
        /// </summary>
        public static string DESDecrypt(string text)
        {
            try
            {
                return string.IsNullOrEmpty(text) ? "" : DESDecrypt(text, DefaultKey);
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
