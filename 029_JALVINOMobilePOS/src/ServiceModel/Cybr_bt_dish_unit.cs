using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 菜品单位
    /// </summary>
    [Serializable]
    [DataContract]
    public class Cybr_bt_dish_unit
    {
        /// <summary>
        /// 单位编码
        /// </summary>
        [DataMember]
        public string ch_unitno { get; set; }
        /// <summary>
        /// 单位名称	
        /// </summary>
        [DataMember]
        public string vch_unitname { get; set; }
        /// <summary>
        /// 数量类型(1=计数,2=小数）
        /// </summary>
        [DataMember]
        public string ch_numtype { get; set; }
        /// <summary>
        ///  缺省数量
        /// </summary>
        [DataMember]
        public decimal num_default { get; set; }        
    }
}
