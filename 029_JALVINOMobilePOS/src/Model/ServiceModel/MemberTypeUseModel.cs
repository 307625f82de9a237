using System;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    /// <summary>
    /// 会员类型使用对象
    /// </summary>
    [Serializable]
    public class MemberTypeUseModel
    {
        /// <summary>
        /// 门连编号
        /// </summary>
        public virtual string Branchno { get; set; }
        /// <summary>
        /// 类型
        /// </summary>
        public virtual string TypeNo { get; set; }
        /// <summary>
        /// 使用标记
        /// </summary>
        public virtual string Flag { get; set; }
    }
}
