/*
 * Holds a Code string and nine further string fields. Every member is marked DataMember inside a
 * DataContract class, so a data-contract serializer writes and reads each one of them.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class MobilePayment
    {
        [DataMember]
        public string Code { get; set; }
        [DataMember]
        public string P1 { get; set; }
        [DataMember]
        public string P2 { get; set; }
        [DataMember]
        public string P3 { get; set; }
        [DataMember]
        public string P4 { get; set; }
        [DataMember]
        public string P5 { get; set; }
        [DataMember]
        public string P6 { get; set; }
        [DataMember]
        public string P7 { get; set; }
        [DataMember]
        public string P8 { get; set; }
        [DataMember]
        public string P9 { get; set; }
    }
}
