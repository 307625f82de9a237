/*
 * Data contract holding thirteen DataMember properties: ticket values plus a Dishes list of
 * Ticket_dishno rows.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class MemberDishTicketInfoResponse
    {
        [DataMember]
        public string memberno { get; set; }
        [DataMember]
        public string dishfavname { get; set; }
        /// <summary>
        /// The serialized name is tickey_type exactly as written, so any rename must be matched
        /// wherever the contract is read.
        /// </summary>
        [DataMember]
        public string tickey_type { get; set; }
        /// <summary>
        /// sdate, edate, operdate, stime and etime are all strings, so their format is whatever the
        /// sender supplies and is not checked here.
        /// </summary>
        [DataMember]
        public string sdate { get; set; }
        [DataMember]
        public string edate { get; set; }
        [DataMember]
        public string ticketname { get; set; }
        [DataMember]
        public string operdate { get; set; }
        [DataMember]
        public string dishfavno { get; set; }
        [DataMember]
        public int int_id { get; set; }
        [DataMember]
        public decimal amt { get; set; }
        [DataMember]
        public string stime { get; set; }
        [DataMember]
        public string etime { get; set; }
        /// <summary>
        /// Dishes is typed as IList, so any list implementation can be assigned, and it is null
        /// until set.
        /// </summary>
        [DataMember]
        public IList<Ticket_dishno> Dishes { get; set; }
    }

}
