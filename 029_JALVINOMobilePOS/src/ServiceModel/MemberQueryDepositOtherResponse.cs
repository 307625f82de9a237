/*
 * Data contract of three decimals, realamount, deposit and point, plus a string memo. Its members
 * match those of MemberQueryDepositPresentResponse one for one.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class MemberQueryDepositOtherResponse
    {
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
