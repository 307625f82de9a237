/*
 * Data contract with seventeen DataMember properties: three decimals, a DateTime operdate and
 * thirteen strings.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class MemberTicketInfoResponse
    {
        [DataMember]
        public string memberno { get; set; }
        [DataMember]
        public string ticketno { get; set; }
        /// <summary>
        /// ticket, amt and cost are decimals, so fractional values pass through unchanged.
        /// </summary>
        [DataMember]
        public decimal ticket { get; set; }
        [DataMember]
        public decimal amt { get; set; }
        /// <summary>
        /// sdate, edate, stime and etime are strings while operdate is a DateTime, so only operdate
        /// must parse as a date when the object is read.
        /// </summary>
        [DataMember]
        public string sdate { get; set; }
        [DataMember]
        public string edate { get; set; }
        [DataMember]
        public string stime { get; set; }
        [DataMember]
        public string etime { get; set; }
        [DataMember]
        public string payno { get; set; }
        [DataMember]
        public decimal cost { get; set; }
        [DataMember]
        public string branchno { get; set; }
        [DataMember]
        public string flag { get; set; }
        [DataMember]
        public string operid { get; set; }
        [DataMember]
        public DateTime operdate { get; set; }
        [DataMember]
        public string member { get; set; }
        [DataMember]
        public string cardno { get; set; }
        [DataMember]
        public string ticketname { get; set; }
    }
}
