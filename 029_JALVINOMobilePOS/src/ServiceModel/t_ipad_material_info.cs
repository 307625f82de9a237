using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 点菜配料模型
    /// </summary>
    [Serializable]
    [DataContract]
    public class t_ipad_material_info
    {

        /// <summary>
        /// Ipad_key is a non-nullable int, while t_ipad_orderdish.iPadKey is int?, so a missing key
        /// reads as 0 here rather than null.
        /// </summary>
        [DataMember]
        public int Ipad_key { get; set; }

        [DataMember]
        public string Material_no { get; set; }

        [DataMember]
        public string Material_name { get; set; }

        [DataMember]
        public string Material_unit { get; set; }

        [DataMember]
        public string AddFlag { get; set; }

    }
}
