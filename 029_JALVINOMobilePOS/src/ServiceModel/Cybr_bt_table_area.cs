using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 餐桌区域表
    /// </summary>
    [Serializable]
    [DataContract]
    public class Cybr_bt_table_area
    {
        /// <summary>
        /// 区域编码
        /// </summary>
        [DataMember]
        public string ch_areano { get; set; }

        /// <summary>
        /// 区域名称
        /// </summary>
        [DataMember]
        public string vch_areaname { get; set; }
    }
}
