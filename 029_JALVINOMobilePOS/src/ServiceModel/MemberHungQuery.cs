/*
 * Data contract with two string DataMembers, ch_paymodeno and Content, shaped exactly like
 * MemberQuery.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class MemberHungQuery
    {
        [DataMember]
        public string ch_paymodeno { get; set; }
        [DataMember]
        public string Content { get; set; }
    }
}
