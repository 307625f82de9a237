/*
 * Request data pairing an operator code with a discount value and a device string; all three are
 * serialized, and nothing here validates them.
 */
using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{


    /// <summary>
    /// 验证折扣权限
    /// </summary>
    [Serializable]
    [DataContract]
    public class DisCountsCheckLimit
    {

        /// <summary>
        /// 操作员编码
        /// </summary>
        [DataMember]
        public string vch_operID { get; set; }
        /// <summary>
        /// 折扣比例
        /// </summary>
        [DataMember]
        public decimal num_discount { get; set; }

        [DataMember]
        public string device { get; set; }
    }
}
