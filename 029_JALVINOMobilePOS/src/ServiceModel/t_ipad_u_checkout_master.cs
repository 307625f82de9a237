/*
 * Holds one checkout master row: pay and bill numbers, table, cost and discount figures, operator,
 * cancel and member data, and flags. It is [Serializable] with no DataContract.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    public class t_ipad_u_checkout_master
    {
        /// <summary>
        /// Marked IgnoreDataMember, so serializers that honor that attribute leave int_flowId out,
        /// and it reads 0 on the receiving side.
        /// </summary>
        [IgnoreDataMember]
        public int int_flowId { get; set; }

        public string ch_payno { get; set; }

        public string ch_billno { get; set; }

        public string ch_tableno { get; set; }

        public decimal num_cost { get; set; }

        public decimal num_discount { get; set; }

        public decimal num_present { get; set; }

        public decimal num_service { get; set; }

        public decimal num_low { get; set; }

        public decimal num_pay_discount { get; set; }

        public string ch_state { get; set; }

        public string vch_operID { get; set; }

        /// <summary>
        /// dt_operdate and dt_cancel are strings, so this type does no date parsing or format
        /// checking.
        /// </summary>
        public string dt_operdate { get; set; }

        public string vch_cancel { get; set; }

        public string dt_cancel { get; set; }

        public string vch_computer { get; set; }

        public decimal num_gift { get; set; }

        public decimal num_invoice { get; set; }

        public string ch_bustype { get; set; }

        public string ch_giftflag { get; set; }

        public string ch_upflag { get; set; }

        public string vch_memberno { get; set; }

        public string vch_member { get; set; }

        public string ch_hq { get; set; }

        public decimal num_card_point { get; set; }

        public decimal num_cur_point { get; set; }

        public string vch_memberno_hang { get; set; }

        public string ch_billno_kc { get; set; }

        /// <summary>
        /// ch_unpayno and ch_kcFlag default to null, like every other string here.
        /// </summary>
        public string ch_unpayno { get; set; }
        public string ch_kcFlag { get; set; }

    }
}
