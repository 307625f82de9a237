/*
 * Holds one checkout detail row: bill and pay-mode codes, amounts, card balances and points,
 * operator data and flags. The class is [Serializable] without a DataContract. The eight card_*
 * members at the end carry IgnoreDataMember, so serializers that honor that attribute leave them
 * out.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    public class t_ipad_u_checkout_detail
    {

        public int int_flowID { get; set; }

        public string ch_billno { get; set; }

        public string ch_paymodeno { get; set; }

        /// <summary>
        /// All amount-like members here are decimals defaulting to 0. Nothing in this type keeps
        /// num_payamount, num_change and num_realamount consistent with each other.
        /// </summary>
        public decimal num_rate { get; set; }

        public decimal num_payamount { get; set; }

        public decimal num_change { get; set; }

        public decimal num_change_rmb { get; set; }

        public decimal num_amount_diff { get; set; }

        public decimal num_realamount { get; set; }
        public decimal num_face { get; set; }
        public string vch_voucherno { get; set; }

        public decimal num_card_remain { get; set; }

        public decimal num_card_point { get; set; }

        public decimal num_point { get; set; }

        public string ch_hqflag { get; set; }

        public string vch_operID { get; set; }

        /// <summary>
        /// dt_operdate is a string, so its date format is whatever the producer writes.
        /// </summary>
        public string dt_operdate { get; set; }

        public string vch_computer { get; set; }

        public string ch_errordeal { get; set; }

        public string ch_pointstatus { get; set; }

        public string memo { get; set; }

        public string vch_cardno { get; set; }

        public string vch_no { get; set; }

        public string vch_vouchername { get; set; }

        public string vch_alitoken { get; set; }

        public string ch_state { get; set; }

        public int int_count { get; set; }

        public string ch_offline_wxpayflag { get; set; }

        /// <summary>
        /// card_amt and card_realamt each come as _org and _aft pairs, with a text form and a
        /// decimal form. Nothing here keeps a text value in step with its decimal.
        /// </summary>
        [IgnoreDataMember]
        public string card_amt_txt_org { get; set; }

        [IgnoreDataMember]
        public decimal card_amt_num_org { get; set; }

        [IgnoreDataMember]
        public string card_amt_txt_aft { get; set; }

        [IgnoreDataMember]
        public decimal card_amt_num_aft { get; set; }

        [IgnoreDataMember]
        public string card_realamt_txt_org { get; set; }

        [IgnoreDataMember]
        public decimal card_realamt_num_org { get; set; }

        [IgnoreDataMember]
        public string card_realamt_txt_aft { get; set; }

        [IgnoreDataMember]
        public decimal card_realamt_num_aft { get; set; }

      }
}
