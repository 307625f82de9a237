using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 优惠主表
    /// </summary>
    [Serializable]
    [DataContract]
    public class Cybr_bt_project
    {
        /// <summary>
        /// 优惠编号
        /// </summary>
        [DataMember]
        public string ch_projectno { get; set; }
        /// <summary>
        /// 优惠名称
        /// </summary>
        [DataMember]
        public string vch_projectname { get; set; }
        /// <summary>
        ///  单品优惠
        /// </summary>
        [DataMember]
        public string ch_dishflag { get; set; }
        /// <summary>
        /// 服务费使用方式（1=服务费折扣，2=整单折扣）
        /// </summary>
        [DataMember]
        public int int_service_discount { get; set; }
    }
}
