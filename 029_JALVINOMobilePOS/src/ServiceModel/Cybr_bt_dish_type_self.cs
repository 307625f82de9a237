using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 栏位名称，
    /// </summary>
    [Serializable]
    [DataContract]
    public class Cybr_bt_dish_type_self
    {
        /// <summary>
        /// ch_menuno
        /// </summary>
        [DataMember]
        public string ch_menuno { get; set; }
        /// <summary>
        /// vch_menuname
        /// </summary>
        [DataMember]
        public string vch_menuname { get; set; }
    }
}
