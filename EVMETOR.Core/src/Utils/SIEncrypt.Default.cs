namespace EVMETOR.Core.Utils
{
    /// <summary>
    /// 默认密钥的 DES 加密：屏幕安装程序（031）写配置密码，032 的 LockHelper.DESDecrypt 用同一密钥读取
    /// </summary>
    public static partial class SIEncrypt
    {
        private const string DefaultKey = "DES_KEY_PLACEHOLDER";

        public static string DESEncrypt(string text)
        {
            return DESEncrypt(text, DefaultKey);
        }
    }
}
