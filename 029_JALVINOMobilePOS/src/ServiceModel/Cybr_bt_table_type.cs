using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 栏位名称，
    /// </summary>
    [Serializable]
    [DataContract]
    public class Cybr_bt_table_type
    {
        /// <summary>
        /// ch_typeno
        /// </summary>
        [DataMember]
        public string ch_typeno { get; set; }
        /// <summary>
        /// vch_typename
        /// </summary>
        [DataMember]
        public string vch_typename { get; set; }
        /// <summary>
        ///  ch_pricekind
        /// </summary>
        [DataMember]
        public string ch_pricekind { get; set; }
    }
}
