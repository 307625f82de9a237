using System;
using System.Reflection;

namespace EVMETOR.Food.ThirdAPI.Middleware
{
    /// <summary>
    /// 外部请求封装
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [Serializable]
    [Obfuscation]
    public class Request<T>
    {
        /// <summary>
        /// 版本
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 请求数据
        /// </summary>
        public T Data { get; set; }
    }
}
