/*
 * Data contract in which all ten properties are DataMembers. It mixes string and decimal amount
 * fields and nests a t_ipad_u_checkout_detail object under paid.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class MemberDeposit
    {
        [DataMember]
        public String ch_hqflag { get; set; }
        [DataMember]
        public String memberno { get; set; }
        [DataMember]
        public decimal realamt { get; set; }
        /// <summary>
        /// paid refers to another contract type, is null until assigned, and is serialized as part
        /// of this object.
        /// </summary>
        [DataMember]
        public t_ipad_u_checkout_detail paid { get; set; }
        /// <summary>
        /// card_amount and card_receiptamount are strings while num_amount and num_receiptamount
        /// are decimals, so any arithmetic on the card_ pair needs parsing first.
        /// </summary>
        [DataMember]
        public String card_amount { get; set; }
        [DataMember]
        public String card_receiptamount { get; set; }
        [DataMember]
        public decimal num_amount { get; set; }
        [DataMember]
        public decimal num_receiptamount { get; set; }
        [DataMember]
        public String vch_salebranchno { get; set; }
        [DataMember]
        public String redoperid { get; set; }
    }
}
