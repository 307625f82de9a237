using System;
using System.Reflection;

namespace EVMETOR.Food.ThirdAPI.Middleware
{
    /// <summary>
    /// 基类
    /// </summary>
    [Serializable]
    [Obfuscation]
    public class Default
    {
        /// <summary>
        /// 内容
        /// </summary>
        public string Content { get; set; }
    }
}
