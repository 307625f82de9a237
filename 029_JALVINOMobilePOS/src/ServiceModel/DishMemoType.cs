using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 备注类别
    /// </summary>
    [Serializable]
    [DataContract]
    public class DishMemoType
    {
        /// <summary>
        /// 类别编号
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
