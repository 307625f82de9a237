/*
 * Plain serializable result record: [DataContract] with [DataMember] on every property means all
 * eight values are serialized, and no property holds logic.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 会员卡充值结果
    /// </summary>
    [Serializable]
    [DataContract]
    public class DepositResult
    {
        [DataMember]
        public string retcode { get; set; }

        [DataMember]
        public string msg { get; set; }

        [DataMember]
        public string memberno { get; set; }

        [DataMember]
        public decimal realamt { get; set; }

        [DataMember]
        public decimal amt { get; set; }

        [DataMember]
        public decimal card_amount { get; set; }

        /// <summary>
        /// operdate is a string, not a DateTime, so its format is whatever the sender writes.
        /// </summary>
        [DataMember]
        public string operdate { get; set; }

        [DataMember]
        public string operid { get; set; }
    }
}
