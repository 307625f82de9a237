using Microsoft.Win32;

namespace EVMETOR.Middleware.Utils
{
    /// <summary>
    /// 注册表读取：安装程序（003）用到的部分
    /// </summary>
    public static partial class SIRegHelper
    {
        /// <summary>
        /// name 为空时只看键是否存在
        /// </summary>
        public static bool IsRegKeyExists(string keyPath, string name)
        {
            using (var key = Registry.LocalMachine.OpenSubKey(keyPath.Replace(@"HKEY_LOCAL_MACHINE\", "")))
            {
                return key != null && (name == null || key.GetValue(name) != null);
            }
        }

        /// <summary>
        /// 从 64 位视图读取（hive 为 HKEY_LOCAL_MACHINE），读不到时返回空串
        /// </summary>
        public static string Get64BitRegistryKey(string hive, string keyPath, string name)
        {
            using (var root = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (var key = root.OpenSubKey(keyPath))
            {
                return key?.GetValue(name)?.ToString() ?? "";
            }
        }
    }
}
