using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 单品备注
    /// </summary>
    [Serializable]
    [DataContract]
    public class DishMemoPrivate
    {
        /// <summary>
        /// 单品编号
        /// </summary>
        [DataMember]
        public string ch_dishno { get; set; }

        /// <summary>
        /// 备注编号
        /// </summary>
        [DataMember]
        public string ch_memono { get; set; }

        /// <summary>
        /// 备注名称
        /// </summary>
        [DataMember]
        public string vch_memo { get; set; }

        /// <summary>
        /// 加价
        /// </summary>
        [DataMember]
        public decimal num_price { get; set; }
    }
}
