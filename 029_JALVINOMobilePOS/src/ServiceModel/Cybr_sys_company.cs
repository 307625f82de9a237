using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 公司信息
    /// </summary>
    [Serializable]
    [DataContract]
    public class Cybr_sys_company
    {
        /// <summary>
        /// 公司名称
        /// </summary>
        [DataMember]
        public string vch_company { get; set; }
        /// <summary>
        /// 地址
        /// </summary>
        [DataMember]
        public string vch_address { get; set; }
        /// <summary>
        /// 电话
        /// </summary>
        [DataMember]
        public string vch_tel { get; set; }
    }
}
