/*
 * Static install options shared by all wizard pages, plus the search for a free site port.
 */
using System.Linq;
using System.Net.NetworkInformation;

namespace EvmeTor.Setup
{
    /// <summary>
    /// 安装向导各界面共用的安装选项
    /// </summary>
    public static class SetupConfig
    {
        public static string AppName = "汇食客";
        public static string title = "安装模式选择";
        public static string CustomerName = "";
        public static string DBName = "";
        public static bool IsInstallDB;
        public static bool IsInstallProduct;
        public static bool IsInstallLicenseService;
        public static bool IsInstallYunDB;
        public static string ProductGuid = "EvmeTor.Setup";
        /// <summary>
        /// The site port; FrmInstall treats 0 as not yet chosen.
        /// </summary>
        public static int ServicesID;
        public static string SqlName = "MSSQLSERVER";
        public static string InstalledSqlInstance;
        public static bool ReadAlready;

        /// <summary>
        /// 站点端口：从8081起第一个未被监听的端口
        /// </summary>
        public static int GetInstallWebPort()
        {
            // Scans upward from 8081 over active TCP listeners only, so listeners on 8081 and 8082
            // give 8083.
            var used = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Select(p => p.Port).ToList();
            int port = 8081;
            while (used.Contains(port))
                port++;
            return port;
        }
    }
}
