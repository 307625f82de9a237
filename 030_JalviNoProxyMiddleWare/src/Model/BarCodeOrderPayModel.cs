/*
 * Carries one bill line of a table, as returned in the list from GetTableOrder; it holds data
 * only, with no logic.
 */
namespace JalviNo.ProxyMiddleWare.Model
{
    public class BarCodeOrderPayModel
    {
        public string ch_branchno { set; get; }
        public string ch_billno { set; get; }
        public string ch_tableno { set; get; }
        public int int_id { set; get; }
        public string ch_dishno { set; get; }
        public string ch_dishname { set; get; }
        public string vch_spec { set; get; }

        /// <summary>
        /// Quantities, prices and the amount are decimal, so money values keep exact fractions
        /// rather than binary floating point.
        /// </summary>
        public decimal num_num { set; get; }
        public decimal num_price { set; get; }
        public decimal num_price_add { set; get; }
        public int int_discount { set; get; }
        public decimal num_amt { set; get; }


        public string orderno { set; get; }
        public string dishmemo { set; get; }
        public string ch_payflag { set; get; }
        public string message { set; get; }
        public string ch_state { set; get; }
        /// <summary>
        /// int_person is a plain int, so it reads as 0 when never set.
        /// </summary>
        public int int_person { set; get; }
        public string vch_billmemo { set; get; }
    }
}
