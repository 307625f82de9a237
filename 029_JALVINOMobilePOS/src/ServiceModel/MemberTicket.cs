/*
 * Data contract holding two strings, ch_hqflag and ch_memberno, the same members that
 * MemberQueryDepositFlow carries.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class MemberTicket
    {
        [DataMember]
        public string ch_hqflag { get; set; }
        [DataMember]
        public string ch_memberno { get; set; }
    }
 
}
