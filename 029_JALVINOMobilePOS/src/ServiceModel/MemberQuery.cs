/*
 * Data contract with two string DataMembers, ch_paymodeno and Content, shaped exactly like
 * MemberHungQuery.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class MemberQuery
    {
        [DataMember]
        public string ch_paymodeno { get; set; }
        [DataMember]
        public string Content { get; set; }
    }
}
