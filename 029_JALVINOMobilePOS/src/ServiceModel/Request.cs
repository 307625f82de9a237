using System;
using Newtonsoft.Json;
using System.Runtime.Serialization;


namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 网路请求，体
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class Request<T> where T : class
    {
       
        /// <summary>
        /// 移动应用程序 版本
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// 设备编码
        /// </summary>
        public string DeviceId { get; set; }

        /// <summary>
        /// 设备类型 1: iPhone 2: Android 3: PC
        /// </summary>
        public string DeviceType { get; set; }

        /// <summary>
        /// 设备名称
        /// </summary>
        public string DeviceName { get; set; }

        /// <summary>
        /// 所属公司编码
        /// </summary>
        [DataMember]
        public string BranchNo { get; set; }


        /// <summary>
        /// 是否分布式
        /// </summary>
        public string Is_Distributed { get; set; }
        /// <summary>
        /// 数据
        /// </summary>
        public T Data { get; set; }
    }

    /// <summary>
    /// 网络请求，体默认略动类型
    /// </summary>
    public class DefaultRequest
    {
        /// <summary>
        /// 请求内容
        /// </summary>
        public string Content { get; set; }
    }
}
