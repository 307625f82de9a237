/*
 * Picks the server root that ServiceBase.Cloud prefixes to every cloud call, using app settings.
 */
using System.Configuration;

namespace JalviNo.Dinner.MobileShop.ClientService
{
    /// <summary>
    /// 客户端运行环境：测试/正式服务器地址（程序配置文件的 IsTest、TestServer、PublishServer）
    /// </summary>
    public static class ClientContext
    {
        /// <summary>
        /// Only the exact string "true" selects the test server. A missing key, "True" or "1"
        /// selects the publish server. The setting is read on each access.
        /// </summary>
        public static bool IsTest => ConfigurationManager.AppSettings["IsTest"] == "true";

        public static ServerConfig Config { get; } = new ServerConfig();

        /// <summary>
        /// If the chosen server key is missing, this is null, and Cloud's TrimEnd then throws
        /// inside its try, giving State false.
        /// </summary>
        public static string ServerRoot => (IsTest ? Config.TestServer : Config.PublishServer).WWW;
    }

    public class ServerConfig
    {
        public ServerAddress TestServer { get; } = new ServerAddress { WWW = ConfigurationManager.AppSettings["TestServer"] };

        public ServerAddress PublishServer { get; } = new ServerAddress { WWW = ConfigurationManager.AppSettings["PublishServer"] };
    }

    public class ServerAddress
    {
        public string WWW { get; set; }
    }
}
