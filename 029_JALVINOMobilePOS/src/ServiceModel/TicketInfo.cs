/*
 * Data-contract record of one ticket with fifteen DataMembers that mix strings, decimals and
 * dates.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class TicketInfo
    {

        [DataMember]
        public string ch_ticketno { get; set; }

        [DataMember]
        public string vch_memberno { get; set; }

        [DataMember]
        public decimal num_ticket { get; set; }

        [DataMember]
        public decimal num_amt { get; set; }

        /// <summary>
        /// DateTime is not nullable, so an unset dt_begin, dt_end or dt_operdate serializes as
        /// DateTime.MinValue rather than being left out.
        /// </summary>
        [DataMember]
        public DateTime dt_begin { get; set; }

        [DataMember]
        public DateTime dt_end { get; set; }

        [DataMember]
        public string ch_payno { get; set; }

        /// <summary>
        /// Unlike num_ticket and num_amt, num_cost is a string, so any numeric use needs parsing by
        /// the consumer.
        /// </summary>
        [DataMember]
        public string num_cost { get; set; }

        [DataMember]
        public string ch_branchno { get; set; }

        [DataMember]
        public string ch_flag { get; set; }

        [DataMember]
        public string vch_operid { get; set; }

        [DataMember]
        public DateTime dt_operdate { get; set; }

        [DataMember]
        public string vch_member { get; set; }

        [DataMember]
        public string is_sel { get; set; }

        [DataMember]
        public string vch_cardno { get; set; }
    }
}
