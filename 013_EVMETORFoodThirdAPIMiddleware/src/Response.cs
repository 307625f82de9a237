using System;
using System.Reflection;
using Newtonsoft.Json;

namespace EVMETOR.Food.ThirdAPI.Middleware
{
    /// <summary>
    /// 外部响应请求
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [Serializable]
    [Obfuscation]
    public class Response<T> where T : class
    {
        /// <summary>
        /// 返回代码
        /// </summary>
        public int Code { get; set; }

        /// <summary>
        /// 返回消息
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Message { get; set; }

        /// <summary>
        /// 返回数据
        /// </summary>
        public T Data { get; set; }

        /// <summary>
        /// 刷新总锁
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Version { get; set; }
    }
}
