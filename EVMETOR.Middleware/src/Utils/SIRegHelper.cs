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
            // 完整路径（HKEY_LOCAL_MACHINE\...）按根键读取，其余按 HKEY_LOCAL_MACHINE 下的子键
            var value = keyPath.StartsWith("HKEY_", System.StringComparison.OrdinalIgnoreCase) ? Registry.GetValue(keyPath, name, null)
                : Registry.LocalMachine.OpenSubKey(keyPath)?.GetValue(name);
            return value == null ? defaultValue : value.ToString();
        }
    }
}
