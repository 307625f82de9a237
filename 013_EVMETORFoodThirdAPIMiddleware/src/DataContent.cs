using System.Reflection;
using Newtonsoft.Json;
using System;

namespace EVMETOR.Food.ThirdAPI.Middleware
{
    /// <summary>
    /// 数据内容
    /// </summary>
    [Serializable]
    [Obfuscation]
    public class DataContent : Default
    {
        /// <summary>
        /// 签名
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Sign { get; set; }
    }
}
