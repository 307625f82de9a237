/*
 * Request data for a discount over a whole bill, with bill, table, discount, reason, operator and
 * device, each serialized as a [DataMember] value.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 整张折扣
    /// </summary>
    [Serializable]
    [DataContract]
    public class DisCountsWhole
    {
        [DataMember]
        public string billno { get; set; }

        [DataMember]
        public string tableno { get; set; }

        /// <summary>
        /// 折扣
        /// </summary>
        [DataMember]
        public decimal int_discount { get; set; }

        /// <summary>
        /// 优惠原因
        /// </summary>
        [DataMember]
        public string as_reason { get; set; }

        /// <summary>
        /// 操作员编码
        /// </summary>
        [DataMember]
        public string vch_operID { get; set; }

        /// <summary>
        /// device is a free string here as in the other discount requests; nothing limits its
        /// values.
        /// </summary>
        [DataMember]
        public string device { get; set; }
    }
}
