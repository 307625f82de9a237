using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 单品作法
    /// </summary>
    [Serializable]
    [DataContract]
    public class DishMaterialPrivate
    {
        /// <summary>
        /// 单品编号
        /// </summary>
        [DataMember]
        public string ch_dishno { get; set; }

        /// <summary>
        /// 作法编号
        /// </summary>
        [DataMember]
        public string ch_materialno { get; set; }
    }
}
