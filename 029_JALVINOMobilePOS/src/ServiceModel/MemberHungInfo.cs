/*
 * Data contract of twelve string DataMember properties. Every value, including dt_birthday,
 * dt_limit, num_no_limit and vch_amount, is kept as text.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class MemberHungInfo
    {
        [DataMember]
        public string vch_memberno { get; set; }
        [DataMember]
        public string vch_member { get; set; }
        [DataMember]
        public string ch_typeno { get; set; }
        [DataMember]
        public string vch_tel { get; set; }
        [DataMember]
        public string vch_handtel { get; set; }
        /// <summary>
        /// In MemberInfo, dt_birthday is a nullable DateTime, but here it is a string, so moving a
        /// value between the two types needs an explicit conversion.
        /// </summary>
        [DataMember]
        public string dt_birthday { get; set; }
        [DataMember]
        public string vch_cardno { get; set; }
        [DataMember]
        public string vch_group { get; set; }
        [DataMember]
        public string vch_no { get; set; }
        [DataMember]
        public string dt_limit { get; set; }
        [DataMember]
        public string num_no_limit { get; set; }
        [DataMember]
        public string vch_amount { get; set; }
    }
}
