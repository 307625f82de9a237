using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 操作员权限
    /// </summary>
    [Serializable]
    [DataContract]
    public class Cybr_sys_oper_purview
    {
        /// <summary>
        /// 操作员编码
        /// </summary>
        [DataMember]
        public string vch_operID { get; set; }
        /// <summary>
        /// 权限编码
        /// </summary>
        [DataMember]
        public string ch_purviewno { get; set; }
    }
}
