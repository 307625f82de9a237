using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 栏位名称，
    /// </summary>
    [Serializable]
    [DataContract]
    public class Cybr_bt_dish_suititem
    {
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
        /// vch_suititemname
        /// </summary>
        [DataMember]
        public string vch_suititemname { get; set; }
    }
}
