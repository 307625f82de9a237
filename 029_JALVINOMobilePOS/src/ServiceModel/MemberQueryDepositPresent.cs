/*
 * Data contract combining ch_hqflag and ch_memberno with a DateTime adt_datetime and the same
 * realamount, deposit, point and memo members that MemberQueryDepositPresentResponse carries.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class MemberQueryDepositPresent
    {
        [DataMember]
        public string ch_hqflag { get; set; }
        [DataMember]
        public string ch_memberno { get; set; }
        /// <summary>
        /// adt_datetime is non-nullable, so leaving it unset sends DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime adt_datetime { get; set; }
        [DataMember]
        public decimal realamount { get; set; }
        [DataMember]
        public decimal deposit { get; set; }
        [DataMember]
        public decimal point { get; set; }
        [DataMember]
        public string memo { get; set; }
    }
}
