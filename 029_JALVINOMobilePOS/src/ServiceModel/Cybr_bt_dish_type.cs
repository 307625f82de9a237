using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 菜品分类
    /// </summary>
    [Serializable]
    [DataContract]
    public class Cybr_bt_dish_type
    {
        /// <summary>
        /// 系列
        /// </summary>
        [DataMember]
        public string ch_seriesno { get; set; }
        /// <summary>
        /// 类别
        /// </summary>
        [DataMember]
        public string ch_typeno { get; set; }
        /// <summary>
        /// 类别名称
        /// </summary>
        [DataMember]
        public string vch_typename { get; set; }
    }
}
