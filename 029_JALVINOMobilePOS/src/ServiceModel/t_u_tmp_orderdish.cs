/*
 * Data-contract order-dish row with eighteen serialized members; SettlementInfo holds a list of
 * these in dish.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class t_u_tmp_orderdish
    {
        /// <summary>
        /// int_id also appears on the print-memo and material rows, but this type does not enforce
        /// any match between them.
        /// </summary>
        [DataMember]
        public int int_id { get; set; }

        [DataMember]
        public string ch_dishno { get; set; }

        [DataMember]
        public string vch_dishname { get; set; }

        [DataMember]
        public string vch_spec { get; set; }

        [DataMember]
        public string ch_unitno { get; set; }

        [DataMember]
        public string vch_unitname { get; set; }

        /// <summary>
        /// num and num_price are non-nullable decimals, so an absent value reads as 0.
        /// </summary>
        [DataMember]
        public decimal num { get; set; }

        [DataMember]
        public decimal num_price { get; set; }

        [DataMember]
        public decimal num_price_add { get; set; }

        [DataMember]
        public string ch_suitflag { get; set; }

        [DataMember]
        public string ch_suitno { get; set; }

        [DataMember]
        public string ch_presentflag { get; set; }

        [DataMember]
        public string ch_hungflag { get; set; }

        [DataMember]
        public string state { get; set; }

        /// <summary>
        /// weigh and doubunit are strings, not booleans, and their allowed values are not checked
        /// here.
        /// </summary>
        [DataMember]
        public string weigh { get; set; }

        [DataMember]
        public string doubunit { get; set; }

        [DataMember]
        public string ch_seat { get; set; }

        [DataMember]
        public string ch_seatdishno { get; set; }

    }
}
