/*
 * Lazily builds one shared configuration from the client XML under the application base directory
 * and caches it in a static field; a missing file or element gives an empty string.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace EVMETOR
{
    /// <summary>
    /// 全局配置：Data/EVMETOR.Client.xml 中的 PGSQLConnectionStrings（门店 PostgreSQL 连接串）
    /// </summary>
    public class GlobalConfig
    {
        private static GlobalConfig _current;

        public static GlobalConfig Current
        {
            get
            {
                if (_current == null)
                {
                    var file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "EVMETOR.Client.xml");
                    var root = File.Exists(file) ? XDocument.Load(file).Root : new XElement("Config");
                    // Children are matched by local name only, so a namespaced element still
                    // matches; the first one wins.
                    _current = new GlobalConfig { PGSQLConnectionStrings = (string)root.Elements().FirstOrDefault(e => e.Name.LocalName == "PGSQLConnectionStrings") ?? "" };
                }
                return _current;
            }
            set { _current = value; }
        }

        public string PGSQLConnectionStrings { get; set; }
    }
}
