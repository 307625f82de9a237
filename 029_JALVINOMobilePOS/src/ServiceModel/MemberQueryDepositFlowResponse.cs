/*
 * Data contract with eleven DataMember properties: two decimal amounts, a DateTime dt_operdate and
 * eight strings.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class MemberQueryDepositFlowResponse
    {
        [DataMember]
        public string vch_memberno { get; set; }
        [DataMember]
        public decimal num_deposit { get; set; }
        [DataMember]
        public decimal num_realamount { get; set; }
        [DataMember]
        public string ch_deposit_mode { get; set; }
        [DataMember]
        public string vch_operID { get; set; }
        [DataMember]
        public string vch_opername { get; set; }
        /// <summary>
        /// dt_operdate is a non-nullable DateTime, so an unset value serializes as
        /// DateTime.MinValue rather than being left out.
        /// </summary>
        [DataMember]
        public DateTime dt_operdate { get; set; }
        [DataMember]
        public string vch_memo { get; set; }
        /// <summary>
        /// cardnumber and vch_cardno are separate string members, and nothing in this type keeps
        /// them equal.
        /// </summary>
        [DataMember]
        public string cardnumber { get; set; }
        [DataMember]
        public string vch_cardno { get; set; }
        [DataMember]
        public string vch_computer { get; set; }
    }
}
