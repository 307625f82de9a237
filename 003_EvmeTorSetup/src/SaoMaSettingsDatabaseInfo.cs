/*
 * Holds connection settings that Json.NET maps to the JSON names connstr, key, state and
 * remotePort. Address is skipped by Json.NET when reading and when writing.
 */
using Newtonsoft.Json;

namespace EvmeTor.Setup
{
    /// <summary>
    /// sao ma 客户端
    /// </summary>
    public class SaoMaSettingsDatabaseInfo
    {

        private string _connectionString;

        [JsonProperty("connstr")]
        public string ConnectionString {
            get { return _connectionString; }
            set { _connectionString = value; }
        }
        [JsonProperty("key")]
        public string Key { get; set; }

        /// <summary>
        /// 没用，为了加载json
        /// </summary>
        [JsonProperty("state")]
        public bool State { get; set; }


        /// <summary>
        /// 不向服务器显示的IP地址
        /// </summary>
        [JsonIgnore]
        public string Address { get; set; }

        [JsonProperty("remotePort")]
        public string RemotePort { get; set; }


    }
}
