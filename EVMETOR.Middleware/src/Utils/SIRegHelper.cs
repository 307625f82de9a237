using Microsoft.Win32;

namespace EVMETOR.Middleware.Utils
{
    /// <summary>
    /// 注册表读取（HKEY_LOCAL_MACHINE）
    /// </summary>
    public static partial class SIRegHelper
    {
        public static string GetRegistryKey(string keyPath, string name, string defaultValue)
        {
            using (var key = Registry.LocalMachine.OpenSubKey(keyPath.Replace(@"HKEY_LOCAL_MACHINE\", "")))
            {
                var value = key == null ? null : key.GetValue(name);
                return value == null ? defaultValue : value.ToString();
            }
        }
    }
}
