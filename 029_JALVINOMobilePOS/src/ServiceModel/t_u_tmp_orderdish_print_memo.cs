/*
 * Data-contract print-memo row with int_id, two code strings, a text field and two decimals that
 * default to 0. SettlementInfo holds a list of these in cpmemo.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class t_u_tmp_orderdish_print_memo
    {

        [DataMember]
        public int int_id { get; set; }

        [DataMember]
        public string ch_no { get; set; }

        [DataMember]
        public string vch_print_memo { get; set; }

        [DataMember]
        public decimal num { get; set; }

        [DataMember]
        public decimal num_price_add { get; set; }

        [DataMember]
        public string ch_type { get; set; }

    }
}
