/*
 * Serializable checkout order-dish row: bill, table, dish and spec keys, quantities, five price
 * columns, a discount integer and several flag and code strings.
 */
using System;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    public class t_ipad_u_checkout_orderdish
    {
   

        public int int_flowID { get; set; }

        public string ch_billno { get; set; }

        public string ch_tableno { get; set; }

        public int int_id { get; set; }

        public string ch_dishno { get; set; }

        public string vch_spec { get; set; }

        public int int_suititem { get; set; }

        public decimal num_num { get; set; }

        public decimal num_back { get; set; }

        public decimal num_price { get; set; }

        public decimal num_price_org { get; set; }

        public decimal num_price_add { get; set; }

        public decimal num_price_add_tmp { get; set; }

        public decimal num_price_suit { get; set; }

        /// <summary>
        /// Defaults to 0, unlike the 100 that t_ipad_order_makememo starts with, so an unset
        /// discount differs between the two types.
        /// </summary>
        public int int_discount { get; set; }

        public string ch_consult { get; set; }

        public string ch_suitflag { get; set; }

        public string ch_suitno { get; set; }

        public string ch_presentflag { get; set; }

        public string ch_hungflag { get; set; }

    }
}
