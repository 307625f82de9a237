/*
 * Exposes run settings through one shared Config instance; Port is parsed from appSettings again
 * on every read.
 */
using System.Configuration;

namespace JalviNo.Kernel
{
    /// <summary>
    /// 运行配置
    /// </summary>
    public static class Foundation
    {
        public static Config Conf { get; } = new Config();

        public class Config
        {
            /// <summary>本机收银服务端口（appSettings 中的 Port）</summary>
            public int Port
            {
                // A missing or non-numeric Port value throws here at each read, not at start-up.
                get { return int.Parse(ConfigurationManager.AppSettings["Port"]); }
            }
        }
    }
}
