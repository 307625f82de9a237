using Newtonsoft.Json;
using System;
using System.Reflection;

namespace EVMETOR.Food.ThirdAPI.Middleware
{
    /// <summary>
    /// Body for the licence service. Members marked NullValueHandling.Ignore are left out of the
    /// JSON when null. The others, including BranchNo (empty under the main lock), are always
    /// written, as null if unset.
    /// </summary>
    [Serializable]
    [Obfuscation]
    public class LicenseRequest
    {
        /// <summary>
        /// 请求ID
        /// </summary>
        public int RequId { get; set; }

        /// <summary>
        /// 产品编号，默认：100
        /// </summary>
        public int ProductId { get; set; }

        /// <summary>
        /// 数据库检测紊引号
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string DbCheck { get; set; }

        /// <summary>
        /// 数据库地址
        /// </summary>
        public string DbHost { get; set; }

        /// <summary>
        /// 数据库名称
        /// </summary>
        public string DbName { get; set; }

        /// <summary>
        /// 专卖系统ID
        /// </summary>
        public string SysGuid { get; set; }

        /// <summary>
        /// 当前请求分店（注意：主锁下为空）
        /// </summary>
        public string BranchNo { get; set; }

        /// <summary>
        /// 调用类型：1为打印，2为连接锁/退出锁，3为延时，4为总部刷新分店注册码
        /// </summary>
        public int Flag { get; set; }

        /// <summary>
        /// 操作人
        /// </summary>
        public string OperId { get; set; }

        /// <summary>
        /// 请求数据
        /// </summary>
        public string Data { get; set; }

        /// <summary>
        /// 时间戳
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Timestamp { get; set; }

        /// <summary>
        /// 签名
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Sign { get; set; }

        /// <summary>
        /// Left out of the JSON when null, like Timestamp, Sign and OneKey.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string PosAddr { get; set; }

        /// <summary>
        /// 一键挂单锁加密
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string OneKey { get; set; }
    }
}
