/*
 * Reads one registry value through the 64-bit view, so a 32-bit process sees the native keys
 * rather than the redirected ones; a missing key or value returns defaultValue.
 */
using Microsoft.Win32;

namespace EVMETOR.Middleware.Config
{
    /// <summary>
    /// 注册表操作：按 64 位视图读取，取不到时返回默认值
    /// </summary>
    public static class OperateRegistration
    {
        public static object ReadRegistryValue(RegistryHive hive, string keyPath, string name, object defaultValue)
        {
            using (var root = RegistryKey.OpenBaseKey(hive, RegistryView.Registry64))
            using (var key = root.OpenSubKey(keyPath))
            {
                return key == null ? defaultValue : key.GetValue(name, defaultValue);
            }
        }
    }
}
