using System;
using System.Runtime.Serialization;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 用户表
    /// </summary>
    [Serializable]
    [DataContract]
    public class Cybr_sys_operator
    {
        /// <summary>
        /// 代码
        /// </summary>
        [DataMember]
        public string vch_operID { get; set; }
        /// <summary>
        /// 姓名
        /// </summary>
        [DataMember]
        public string vch_operator { get; set; }
        /// <summary>
        ///  登录密码
        /// </summary>
        [DataMember]
        public string vch_password { get; set; }
    }
}
