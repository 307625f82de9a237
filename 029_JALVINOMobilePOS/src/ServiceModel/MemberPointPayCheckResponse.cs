/*
 * Data contract holding a member number and three decimals, remain_point, pay_point and
 * pay_amount, each serialized as a DataMember under that name.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class MemberPointPayCheckResponse
    {
        [DataMember]
        public string vch_memberno { get; set; }
        [DataMember]
        public decimal remain_point { get; set; }
        [DataMember]
        public decimal pay_point { get; set; }
        [DataMember]
        public decimal pay_amount { get; set; }
    }
}
