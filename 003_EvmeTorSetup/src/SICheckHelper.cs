/*
 * Environment checks for setup; each one reads the registry, WMI or the runtime, returns a display
 * text and writes a verdict into the ref state. The pass-or-fail checks always set state. The IE
 * enhanced security check and the security-center checks set it only to the warning value.
 * Otherwise they leave the caller's value untouched and return an empty string.
 */
using System;
using System.Collections.Generic;
using System.Management;
using Microsoft.Win32;

namespace EvmeTor.Setup
{
    /// <summary>
    /// 安装环境检测：返回检测描述，state 为 "已通过"、"警告" 或 "未通过"
    /// </summary>
    public static class SICheckHelper
    {
        public static string GetNetFrameworkVersion(ref string state)
        {
            // 当前运行的 CLR 即为 4.0 系列（4.0.30319）
            Version ver = Environment.Version;
            // Compared against 4.0.30319; for example, 4.0.30319.42000 is greater and passes.
            state = ver >= new Version(4, 0, 30319) ? "已通过" : "未通过";
            return ver.ToString();
        }

        public static string GetSqlServerVersion(ref string state)
        {
            string ver = SIRegHelper.GetRegistryKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\MSSQLServer\MSSQLServer\CurrentVersion", "CurrentVersion", "");
            // For example, 10.50.1600.1 gives major 10 and passes, while an empty value fails the
            // parse and is shown as not installed.
            int major;
            // 2008 为 10.x
            state = int.TryParse(ver.Split('.')[0], out major) && major >= 10 ? "已通过" : "未通过";
            return string.IsNullOrEmpty(ver) ? "未安装SQL Server" : "SQL Server " + ver;
        }

        public static string GetIISVersion(ref string state)
        {
            object ver = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\W3SVC\Parameters", "MajorVersion", null);
            // Convert.ToInt32 reads the registry value as a number; IIS 7 or later passes, so
            // MajorVersion 10 is shown as IIS10.
            state = ver != null && Convert.ToInt32(ver) >= 7 ? "已通过" : "未通过";
            return ver == null ? "未安装IIS" : "IIS" + ver;
        }

        public static string ServiceIsExisted(string serviceName, ref string state)
        {
            bool existed;
            try
            {
                // A failed service query counts as not installed instead of stopping the checks.
                existed = SIWinService.ServiceIsExisted(serviceName);
            }
            catch (Exception ex)
            {
                SILogger.WriteLog("检测服务" + serviceName + "失败：" + ex.Message);
                existed = false;
            }
            state = existed ? "已通过" : "未通过";
            return existed ? "已安装" : "未安装";
        }

        public static string IIS6Compatible(ref string state)
        {
            object metabase = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\InetStp\Components", "Metabase", null);
            // Only a Metabase value whose string form is "1" counts as IIS 6 compatibility being
            // installed.
            bool ok = metabase != null && metabase.ToString() == "1";
            state = ok ? "已通过" : "未通过";
            return ok ? "已安装" : "未安装";
        }

        public static string CheckIEVersion(ref string state)
        {
            // svcVersion is read first and Version only when it is absent; for example,
            // 11.0.9600.19000 gives major 11 and passes the threshold of 9.
            string ver = (Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Internet Explorer", "svcVersion", null)
                ?? Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Internet Explorer", "Version", null))?.ToString();
            int major;
            state = ver != null && int.TryParse(ver.Split('.')[0], out major) && major >= 9 ? "已通过" : "未通过";
            return ver == null ? "未安装IE浏览器" : "IE" + ver;
        }

        /// <summary>
        /// 管理员的 IE 增强的安全配置开启时给出警告，否则不返回内容
        /// </summary>
        public static string CheckIEnchancedSecurityConfiguration(ref string state)
        {
            object on = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Active Setup\Installed Components\{A509B1A7-37EF-4b3f-8CFC-4F3A74704073}", "IsInstalled", null);
            // Anything other than an IsInstalled value of 1 means the setting is off.
            if (on == null || on.ToString() != "1")
                return "";
            state = "警告";
            return "已开启";
        }

        public static string CheckAntiVirusSoftware(ref string state)
        {
            return SecurityCenterProducts("AntiVirusProduct", ref state);
        }

        public static string CheckSecurityProtectedSoftware(ref string state)
        {
            return SecurityCenterProducts("AntiSpywareProduct", ref state);
        }

        /// <summary>
        /// Windows 安全中心登记的产品名；查不到时不返回内容
        /// </summary>
        private static string SecurityCenterProducts(string wmiClass, ref string state)
        {
            List<string> names = new List<string>();
            try
            {
                // Products are looked up in the root\SecurityCenter2 WMI namespace; query errors
                // are logged and treated as none found.
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\SecurityCenter2", "select displayName from " + wmiClass))
                {
                    foreach (ManagementObject mo in searcher.Get())
                        names.Add(mo["displayName"].ToString());
                }
            }
            catch (Exception ex)
            {
                SILogger.WriteLog("检测" + wmiClass + "失败：" + ex.Message);
            }
            if (names.Count == 0)
                return "";
            state = "警告";
            // Several products are joined with commas, so two antivirus products named A and B
            // give "A,B".
            return string.Join(",", names);
        }
    }
}
