using System;
using System.Runtime.Serialization;
namespace JALVINO.MobilePOS.ServiceModel
{
	/// <summary>
	/// 赠送菜销售活动
	/// </summary>
    [DataContract]
    [Serializable()]
    public class Cybr_bt_dish_present
    {
        #region Properties

        /// <summary>
        /// 菜品编码
        /// </summary>
        [DataMember]
        public string ch_dishno { get; set; }

        /// <summary>
        /// 菜品规格
        /// </summary>
        [DataMember]
        public string vch_spec { get; set; }

        /// <summary>
        /// 赠送菜编码
        /// </summary>
        [DataMember]
        public string ch_presentno { get; set; }

        /// <summary>
        /// 赠送菜品规格
        /// </summary>
        [DataMember]
        public string vch_pre_spec { get; set; }

        /// <summary>
        /// 基数
        /// </summary>
        [DataMember]
        public decimal num_base { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        [DataMember]
        public decimal num_num { get; set; }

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
        /// Start time of day for the gift offer, paired with dt_endtime. It is kept as a string, so
        /// the parse format must match the one used for dt_begin and dt_end.
        /// </summary>
        [DataMember]
        public string dt_begintime { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        [DataMember]
        public string dt_endtime { get; set; }


        /// <summary>
        /// 活动日期
        /// </summary>
        [DataMember]
        public string weekday { get; set; }
        

        #endregion//End of Properties
    }
}
