using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
	/// <summary>
	/// 菜品系列
	/// </summary>
    [DataContract]
     [Serializable()]
    public class Cybr_bt_dish_series
    {
        /// <summary>
        /// 节点GUID
        /// </summary>
        [DataMember]
        public string ch_seriesno { get; set; }
        /// <summary>
        /// 节点名称
        /// </summary>
        [DataMember]
        public string vch_seriesname { get; set; }

    }
}
