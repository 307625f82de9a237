/*
 * Loads the client settings once from Data/EVMETOR.Client.xml and keeps them in a shared instance.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace EVMETOR
{
    /// <summary>
    /// 客户端配置：读取程序目录下 Data/EVMETOR.Client.xml 根节点下的同名元素
    /// </summary>
    public partial class ClientConfig
    {
        private static ClientConfig _current;

        public static ClientConfig Current
        {
            // The first read loads and caches the settings; a later set replaces the cached
            // instance for every caller.
            get { return _current ?? (_current = Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "EVMETOR.Client.xml"))); }
            set { _current = value; }
        }

        /// <summary>总部地址（ServerAddress）</summary>
        public string ServerWebAddr { get; set; }

        /// <summary>销售模式：pos 或其他</summary>
        public string SaleMode { get; set; }

        public string BranchNo { get; set; }

        public string PosNo { get; set; }

        /// <summary>本地业务数据文件</summary>
        public string ItemDataFile { get; set; }

        public string LoalDbPassword { get; set; }

        public bool IsSqlite { get; set; }

        public static ClientConfig Load(string file)
        {
            // A missing file yields an empty root, so every setting becomes an empty string and
            // IsSqlite becomes false.
            var root = File.Exists(file) ? XDocument.Load(file).Root : new XElement("Config");
            // Matches the first child element by local name, ignoring XML namespaces; an absent
            // element reads as an empty string rather than null.
            Func<string, string> read = name => (string)root.Elements().FirstOrDefault(e => e.Name.LocalName == name) ?? "";
            // ServerWebAddr comes from the ServerAddress element. IsSqlite is true only for the
            // text true, in any letter case.
            return new ClientConfig
            {
                ServerWebAddr = read("ServerAddress"),
                SaleMode = read("SaleMode"),
                BranchNo = read("BranchNo"),
                PosNo = read("PosNo"),
                ItemDataFile = read("ItemDataFile"),
                LoalDbPassword = read("LoalDbPassword"),
                IsSqlite = read("IsSqlite").Equals("true", StringComparison.OrdinalIgnoreCase)
            };
        }
    }
}
