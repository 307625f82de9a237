/*
 * Data-contract payload of vch_memberno, vch_paymodeno and a decimal pay_amount; all three are
 * DataMembers, so each is serialized.
 */
using System;

using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class SettleAccountMemberPointPayCheck
    {
        [DataMember]
        public string vch_memberno { get; set; }
        [DataMember]
        public decimal pay_amount { get; set; }
        [DataMember]
        public string vch_paymodeno { get; set; }
    }
}
