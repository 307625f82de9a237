using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 作法栏位名称，
    /// </summary>
    [Serializable]
    [DataContract]
    public class DishMaterialType
    {
        /// <summary>
        ///  类别
        /// </summary>
        [DataMember]
        public string clsNo { get; set; }

        /// <summary>
        /// 类型名称
        /// </summary>
        [DataMember]
        public string clsName { get; set; }
    }
}
