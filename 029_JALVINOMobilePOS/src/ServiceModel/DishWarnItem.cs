using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 沽清Item
    /// </summary>
    [Serializable]
    [DataContract]
    public class DishWarnItem
    {
        /// <summary>
        /// 菜品编码
        /// </summary>
        [DataMember]
        public string ch_dishno { get; set; }

        /// <summary>
        /// 菜品规格名
        /// </summary>
        [DataMember]
        public string vch_spec { get; set; }

        /// <summary>
        /// 剩余沽清数
        /// </summary>
        [DataMember]
        public decimal num_warn { get; set; }

        /// <summary>
        /// 报线数
        /// </summary>
        [DataMember]
        public decimal num_warn_inform { get; set; }
    }
}
