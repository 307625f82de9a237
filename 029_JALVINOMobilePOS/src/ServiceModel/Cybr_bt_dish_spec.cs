/*
 * Serializable data contract carrying one dish's prices for a given spec, identified by dish code
 * and spec, with three unit prices and three market prices.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 菜品规格、规格价格
    /// </summary>
    [DataContract]
    [Serializable()]
    public class Cybr_bt_dish_spec
    {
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
        /// 单位价1
        /// </summary>
        [DataMember]
        public decimal num_price1 { get; set; }
        /// <summary>
        /// 单位价2
        /// </summary>
        [DataMember]
        public decimal num_price2 { get; set; }
        /// <summary>
        /// 单位价3
        /// </summary>
        [DataMember]
        public decimal num_price3 { get; set; }


        // 市场价
        [DataMember]
        public decimal num_m_price1 { get; set; }
        /// <summary>
        /// Every price here is a non-nullable decimal, unlike the nullable prices on Cybr_bt_dish,
        /// so a price that is not supplied reads as 0 rather than null.
        /// </summary>
        [DataMember]
        public decimal num_m_price2 { get; set; }
        [DataMember]
        public decimal num_m_price3 { get; set; }

    }
}
