using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 作法
    /// </summary>
    [Serializable]
    [DataContract]
    public class DishMaterial
    {
        /// <summary>
        /// 作法编号
        /// </summary>
        [DataMember]
        public string ch_materialno { get; set; }

        /// <summary>
        /// 作法名称
        /// </summary>
        [DataMember]
        public string vch_materialname { get; set; }

        /// <summary>
        /// 作法类编号
        /// </summary>
        [DataMember]
        public string ch_material_seriesno { get; set; }

        /// <summary>
        /// 单位编号
        /// </summary>
        [DataMember]
        public string unitno { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        [DataMember]
        public decimal ch_spell_price { get; set; }

        /// <summary>
        /// 称重标记(Y/N)
        /// </summary>
        [DataMember]
        public string ch_weight { get; set; }

        /// <summary>
        /// 拼音
        /// </summary>
        [DataMember]
        public string vch_spell { get; set; }
    }
}
