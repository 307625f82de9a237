/*
 * Data contract with forty DataMember properties, carried under info in MemberQueryResponse next
 * to a tickets list. Values come in mixed forms: most are strings, some amounts are decimals,
 * several counts are ints, dt_birthday is a nullable DateTime and vch_sex is a single Char. Each
 * member is serialized under its exact property name, so a rename or type change here must be
 * matched wherever the contract is read.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    [Serializable]
    [DataContract]
    public class MemberInfo
    {
        [DataMember]
        public string vch_memberno { get; set; }
        [DataMember]
        public string vch_member { get; set; }
        [DataMember]
        public string ch_typeno { get; set; }
        [DataMember]
        public string vch_typename { get; set; }
        [DataMember]
        public string vch_tel { get; set; }
        [DataMember]
        public string vch_handtel { get; set; }
        [DataMember]
        public string ch_state { get; set; }
        [DataMember]
        public string ch_cardflag { get; set; }
        [DataMember]
        public string dt_limit { get; set; }
        /// <summary>
        /// dt_birthday is nullable, so a member without a birthday serializes as null rather than
        /// DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime? dt_birthday { get; set; }
        [DataMember]
        public string bth_flag { get; set; }
        [DataMember]
        public string vch_cardno { get; set; }
        /// <summary>
        /// vch_sex is a Char, a value type, so an unset value is the null character '\0' and never
        /// a null reference.
        /// </summary>
        [DataMember]
        public Char vch_sex { get; set; }
        [DataMember]
        public string vch_id { get; set; }
        [DataMember]
        public string vch_email { get; set; }
        [DataMember]
        public string vch_address { get; set; }
        [DataMember]
        public string vch_liking { get; set; }
        [DataMember]
        public string vch_memo1 { get; set; }
        [DataMember]
        public string vch_memo2 { get; set; }
        [DataMember]
        public string vch_memo3 { get; set; }
        [DataMember]
        public string vch_markid { get; set; }
        [DataMember]
        public decimal payamount { get; set; }
        [DataMember]
        public decimal point { get; set; }
        /// <summary>
        /// vch_amount and vch_realamount are strings while num_amount, num_hungamount and payamount
        /// are decimals, so the two groups cannot be compared without parsing the strings.
        /// </summary>
        [DataMember]
        public string vch_amount { get; set; }
        [DataMember]
        public string vch_realamount { get; set; }
        [DataMember]
        public decimal num_hungamount { get; set; }
        [DataMember]
        public string vch_password { get; set; }
        [DataMember]
        public string ch_attribute { get; set; }
        [DataMember]
        public string ch_favourable { get; set; }
        [DataMember]
        public string ch_pricekind { get; set; }
        /// <summary>
        /// int_discount is declared decimal despite its int_ prefix, so fractional discounts fit,
        /// whereas int_basedata, int_calc_time and int_calc are true ints.
        /// </summary>
        [DataMember]
        public decimal int_discount { get; set; }
        [DataMember]
        public string ch_projectno { get; set; }
        [DataMember]
        public decimal num_point_change { get; set; }
        [DataMember]
        public int int_basedata { get; set; }
        [DataMember]
        public string ch_area_flag { get; set; }
        [DataMember]
        public string ch_spec_calc { get; set; }
        [DataMember]
        public string ch_calc_type { get; set; }
        [DataMember]
        public int int_calc_time { get; set; }
        [DataMember]
        public int int_calc { get; set; }
        [DataMember]
        public decimal num_amount { get; set; }
    }
}
