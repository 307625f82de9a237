/*
 * Declares the client identity passed to the socket client and a callback through which the host
 * supplies it. It also holds static upload settings for local file statistics and a config-driven
 * switch for internet mode.
 */
using System.Configuration;

namespace JalviNo.SocketClient
{
    /// <summary>
    /// 客户端信息：产品、版本、本机 Guid 与加密锁号
    /// </summary>
    public class ClientInfo
    {
        public string ProductCode { get; set; }
        public string ProductVersion { get; set; }
        public string Guid { get; set; }
        public string LockNo { get; set; }
    }

    /// <summary>
    /// 由宿主提供客户端信息
    /// </summary>
    public delegate ClientInfo GetClientIDHandler();

    /// <summary>
    /// 本地文件统计上报的服务器与客户端
    /// </summary>
    public static class LocalFileStatisticsMgr
    {
        public static string ServerRoot { get; set; }
        public static string ClientID { get; set; }
        public static string ClientVersion { get; set; }
    }

    public static class JalviNoContext
    {
        /// <summary>
        /// 是否外网（WWW）模式：程序配置文件的 IsWWW
        /// </summary>
        public static bool GetIsWWW()
        {
            // Only the exact lowercase value true counts; a missing key reads as null and gives
            // false.
            return ConfigurationManager.AppSettings["IsWWW"] == "true";
        }
    }
}
