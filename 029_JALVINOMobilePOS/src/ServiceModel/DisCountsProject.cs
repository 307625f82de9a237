/*
 * Request data for applying a discount project to a bill: bill, table, project number, reason,
 * operator and device, all serialized with no logic.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 活动优惠(单品)
    /// </summary>
    [Serializable]
    [DataContract]
    public class DisCountsProject
    {
        /// <summary>
        /// Same bill, table and device members as DisCountsWhole, so both requests target a bill
        /// the same way.
        /// </summary>
        [DataMember]
        public string billno { get; set; }

        [DataMember]
        public string tableno { get; set; }

        /// <summary>
        /// 优惠编号
        /// </summary>
        [DataMember]
        public string ch_projectno { get; set; }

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

        [DataMember]
        public string device { get; set; }
    }
}
