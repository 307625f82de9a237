using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 套餐主表
    /// </summary>
    [Serializable]
    [DataContract]
    public class Cybr_bt_dish_suit
    {
        /// <summary>
        /// int_flowID
        /// </summary>
        [DataMember]
        public int int_flowId { get; set; }
        /// <summary>
        /// ch_suitno
        /// </summary>
        [DataMember]
        public string ch_suitno { get; set; }
        /// <summary>
        /// int_suititem
        /// </summary>
        [DataMember]
        public int int_suititem { get; set; }
        /// <summary>
        /// ch_dishno
        /// </summary>
        [DataMember]
        public string ch_dishno { get; set; }
        /// <summary>
        /// vch_spec
        /// </summary>
        [DataMember]
        public string vch_spec { get; set; }
        /// <summary>
        /// num_num
        /// </summary>
        [DataMember]
        public decimal num_num { get; set; }
        /// <summary>
        /// num_price_add
        /// </summary>
        [DataMember]
        public decimal num_price_add { get; set; }
        /// <summary>
        /// ch_default
        /// </summary>
        [DataMember]
        public string ch_default { get; set; }
    }
}
