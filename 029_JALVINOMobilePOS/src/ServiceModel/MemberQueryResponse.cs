/*
 * Data contract that wraps one MemberInfo under info and an IList of TicketInfo under tickets.
 * Either is null if not set.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class MemberQueryResponse
    {
        [DataMember]
        public MemberInfo info { get; set; }
        [DataMember]
        public IList<TicketInfo> tickets { get; set; }
    }
}
