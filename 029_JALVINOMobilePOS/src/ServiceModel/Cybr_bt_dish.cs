using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 菜品档案
    /// </summary>
    [DataContract]
    [Serializable()]
    public class Cybr_bt_dish
    {
        /// <summary>
        /// 菜品编码
        /// </summary>
        [DataMember]
        public string ch_dishno { get; set; }
        /// <summary>
        /// 菜式名称
        /// </summary>
        [DataMember]
        public string vch_dishname { get; set; }
        /// <summary>
        /// 菜系编码
        /// </summary>
        [DataMember]
        public string vch_subno { get; set; }
        /// <summary>
        /// 菜式规格
        /// </summary>
        [DataMember]
        public string vch_spec { get; set; }
        /// <summary>
        /// 单位编码，收银和楼宇使用冗余，不能取消此字段
        /// </summary>
        [DataMember]
        public string ch_unitno { get; set; }
        /// <summary>
        /// 菜式拼音首码
        /// </summary>
        [DataMember]
        public string vch_spell { get; set; }
        /// <summary>
        /// 当前价格1
        /// </summary>
        [DataMember]
        public decimal? num_price1 { get; set; }
        /// <summary>
        /// 当前价格2
        /// </summary>
        [DataMember]
        public decimal? num_price2 { get; set; }
        /// <summary>
        /// 当前价格3
        /// </summary>
        [DataMember]
        public decimal? num_price3 { get; set; }

        //市场价
        [DataMember]
        public decimal? num_m_price1 { get; set; }
        /// <summary>
        /// Market price for price slot 2. It is nullable like the other prices in this class, so
        /// null means no value and not zero.
        /// </summary>
        [DataMember]
        public decimal? num_m_price2 { get; set; }
        /// <summary>
        /// Market price for price slot 3, nullable.
        /// </summary>
        [DataMember]
        public decimal? num_m_price3 { get; set; }
        /// <summary>
        /// 所属菜品系列
        /// </summary>
        [DataMember]
        public string ch_seriesno { get; set; }
        /// <summary>
        /// 菜品类型
        /// </summary>
        [DataMember]
        public string ch_typeno { get; set; }
        /// <summary>
        /// 是否可编辑数量
        /// </summary>
        [DataMember]
        public string ch_editnumflag { get; set; }
        /// <summary>
        /// 是否为套菜
        /// </summary>
        [DataMember]
        public string ch_suitflag { get; set; }
        /// <summary>
        /// 是否时价
        /// </summary>
        [DataMember]
        public string ch_curflag { get; set; }
        /// <summary>
        /// 菜品折扣
        /// </summary>
        [DataMember]
        public string ch_discount { get; set; }
        /// <summary>
        /// 套菜标记
        /// </summary>
        [DataMember]
        public string ch_eatflag { get; set; }
        /// <summary>
        /// 是否可拆分
        /// </summary>
        [DataMember]
        public string ch_spellflag { get; set; }
        /// <summary>
        /// 菜式是否有多规格
        /// </summary>
        [DataMember]
        public string isMultSpec { get; set; }
        /// <summary>
        /// 是否推荐
        /// </summary>
        [DataMember]
        public string best_flag { get; set; }
        /// <summary>
        /// 是否可以点双单位菜
        /// </summary>
        [DataMember]
        public string ch_doubleunit { get; set; }
        /// <summary>
        /// 辅助单位的编码
        /// </summary>
        [DataMember]
        public string ch_doubleunitno { get; set; }
        /// <summary>
        /// 辅助单位的名称
        /// </summary>
        [DataMember]
        public string ch_doubleunitname { get; set; }

    }
}
