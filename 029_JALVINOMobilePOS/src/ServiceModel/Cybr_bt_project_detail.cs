using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 优惠明细
    /// </summary>
    [Serializable]
    [DataContract]
    public class Cybr_bt_project_detail
    {
        /// <summary>
        ///  优惠编号
        /// </summary>
        [DataMember]
        public string ch_projectno { get; set; }
        /// <summary>
        /// 类型编码
        /// </summary>
        [DataMember]
        public string ch_typeno { get; set; }
        /// <summary>
        /// 类型名称
        /// </summary>
        [DataMember]
        public string vch_typename { get; set; }
        /// <summary>
        /// 系列编号
        /// </summary>
        [DataMember]
        public string ch_seriesno { get; set; }
        /// <summary>
        ///  系列名称
        /// </summary>
        [DataMember]
        public string vch_seriesname { get; set; }
        /// <summary>
        /// 折扣比例
        /// </summary>
        [DataMember]
        public int int_discount { get; set; }
    }
}
