using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 菜品套菜
    /// </summary>
    [DataContract]
    [Serializable()]
    public class Cybr_bt_dish_eat
    {

        /// <summary>
        /// 当前节点GUID(菜品系列)
        /// </summary>
        [DataMember]
        public string ch_eatno { get; set; }
        /// <summary>
        /// 菜品编码
        /// </summary>
        [DataMember]
        public string ch_dishno { get; set; }
        /// <summary>
        /// 套菜规格
        /// </summary>
        [DataMember]
        public string vch_spec { get; set; }

    }
}
