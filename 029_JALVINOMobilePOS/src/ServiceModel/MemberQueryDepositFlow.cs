/*
 * Data contract carrying only ch_hqflag and ch_memberno as strings, the same pair of members that
 * MemberTicket holds.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class MemberQueryDepositFlow
    {
        [DataMember]
        public string ch_hqflag { get; set; }
        [DataMember]
        public string ch_memberno { get; set; }
    }
}
