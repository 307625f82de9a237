/*
 * Data contract holding four string DataMembers, ch_hqflag, ch_memberno, billno and tableno, each
 * serialized under that exact name.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class MemberDishTicket
    {
        [DataMember]
        public string ch_hqflag { get; set; }
        [DataMember]
        public string ch_memberno { get; set; }
        [DataMember]
        public string billno { get; set; }
        [DataMember]
        public string tableno { get; set; }
    }
}
