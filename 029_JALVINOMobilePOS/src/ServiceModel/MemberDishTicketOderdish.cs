/*
 * Data contract with seventeen DataMember properties. Its first fourteen have the same types as
 * those of Ticket_dishno. Here, however, dishno, dishname, spec and num are lower-case, and
 * serialized names are case-sensitive, so the two types cannot read each other's data without
 * mapping. It adds operdate, opertime and memo.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class MemberDishTicketOderdish
    {
        [DataMember]
        public int flowid { get; set; }
        [DataMember]
        public string billno { get; set; }
        [DataMember]
        public string tableno { get; set; }
        [DataMember]
        public int id { get; set; }
        [DataMember]
        public string dishno { get; set; }
        [DataMember]
        public string dishname { get; set; }
        [DataMember]
        public string spec { get; set; }
        /// <summary>
        /// num is a decimal, so fractional quantities fit, while discount below is an int and
        /// cannot hold fractions.
        /// </summary>
        [DataMember]
        public decimal num { get; set; }
        [DataMember]
        public string suitflag { get; set; }
        [DataMember]
        public string seat { get; set; }
        [DataMember]
        public string consult { get; set; }
        /// <summary>
        /// weight is carried as a string, not a number, so weighing arithmetic needs parsing by the
        /// reader.
        /// </summary>
        [DataMember]
        public string weight { get; set; }
        [DataMember]
        public int discount { get; set; }
        [DataMember]
        public decimal costamt { get; set; }
        [DataMember]
        public string operdate { get; set; }
        [DataMember]
        public string opertime { get; set; }
        [DataMember]
        public string memo { get; set; }
    }
}
