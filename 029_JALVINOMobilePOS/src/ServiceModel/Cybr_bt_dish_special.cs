/*
 * Serializable data contract for one special-price entry: a flow id, dish code and spec, three
 * special prices, three market prices, and a validity window of begin and end dates, start and end
 * times and a weekday. The window fields are plain strings, and this type does no parsing or range
 * checking of them.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
	/// <summary>
	/// 特价销售
	/// </summary>
    [DataContract]
    [Serializable()]
    public class Cybr_bt_dish_special
    {
        #region Properties
        /// <summary>
        /// 说明说给的增量主键自动增长，自动更新
        /// </summary>
        [DataMember]
        public int int_flowId { get; set; }

        /// <summary>
        /// 菜品编码
        /// </summary>
        [DataMember]
        public string ch_dishno { get; set; }

        /// <summary>
        /// /菜品规格
        /// </summary>
        [DataMember]
        public string vch_spec { get; set; }

        /// <summary>
        /// 特价1
        /// </summary>
        [DataMember]
        public decimal num_price1 { get; set; }

        /// <summary>
        /// Sits beside num_price1, which is documented as special price 1; as a non-nullable
        /// decimal it reads as 0 when unset.
        /// </summary>
        [DataMember]
        public decimal num_price2 { get; set; }

        [DataMember]
        public decimal num_price3 { get; set; }

        //市场价
        [DataMember]
        public decimal num_m_price1 { get; set; }
        /// <summary>
        /// Market prices are kept separately from the special prices above.
        /// </summary>
        [DataMember]
        public decimal num_m_price2 { get; set; }
        [DataMember]
        public decimal num_m_price3 { get; set; }

        /// <summary>
        /// 开始日期
        /// </summary>
        [DataMember]
        public string dt_begin { get; set; }

        /// <summary>
        /// 结束日期
        /// </summary>
        [DataMember]
        public string dt_end { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        [DataMember]
        public string dt_starttime { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        [DataMember]
        public string dt_endtime { get; set; }

        /// <summary>
        /// 操作星期
        /// </summary>
        [DataMember]
        public string weekDay { get; set; }
        #endregion//End of Properties
    }
}
