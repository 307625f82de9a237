using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 备注
    /// </summary>
    [Serializable]
    [DataContract]
    public class DishMemo
    {
        /// <summary>
        /// 备注编号
        /// </summary>
        [DataMember]
        public string ch_no { get; set; }

        /// <summary>
        /// 备注名称
        /// </summary>
        [DataMember]
        public string vch_print_memo { get; set; }

        /// <summary>
        /// 备注类编号
        /// </summary>
        [DataMember]
        public string ch_typeno { get; set; }

        /// <summary>
        /// 拼音
        /// </summary>
        [DataMember]
        public string vch_spell { get; set; }

        /// <summary>
        /// 加价
        /// </summary>
        [DataMember]
        public decimal num_price { get; set; }

        /// <summary>
        /// Y/N
        /// </summary>
        [DataMember]
        public string ch_qtyflag { get; set; }
    }
}
