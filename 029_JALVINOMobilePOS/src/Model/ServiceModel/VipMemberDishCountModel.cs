using System;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    /// <summary>
    /// This is Serializable with auto-properties, so the compiler-made field names are what get
    /// serialized.
    /// </summary>
    [Serializable]
    public class VipMemberDishCountModel
    {
        /// <summary>
        /// 会员类型
        /// </summary>
        public string MemberTypeNo { get; set; }

        /// <summary>
        /// 商品编号
        /// </summary>
        public string DishNo { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        public string Spec { get; set; }

        /// <summary>
        /// 是否计数
        /// </summary>
        public bool IsCounting { get; set; }

        /// <summary>
        /// 计数数量
        /// </summary>
        public decimal CountNum { get; set; }

        /// <summary>
        /// 是否赠送
        /// </summary>
        public bool IsExchanging { get; set; }

        /// <summary>
        /// 赠送数量
        /// </summary>
        public decimal ExchangeNum { get; set; }
    }
}
