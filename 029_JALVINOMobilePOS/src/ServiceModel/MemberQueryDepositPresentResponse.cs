/*
 * Data contract holding three decimals and a memo string, with the same names and types as
 * MemberQueryDepositOtherResponse, so values can be copied member by member between them.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class MemberQueryDepositPresentResponse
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
