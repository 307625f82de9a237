using System;

namespace PetaPoco.Infrastructure
{
    /// <summary>
    /// 活动优惠的金额信息
    /// </summary>
    public class PromotionPro
    {
        /// <summary>
        /// 商户编号
        /// </summary>
        public string ShopId { get; set; }

        /// <summary>
        /// 门店编号
        /// </summary>
        public string BranchNo { get; set; }

        /// <summary>
        /// 活动档案编号
        /// </summary>
        public string PromotionNo { get; set; }

        /// <summary>
        /// 活动编号
        /// </summary>
        public int IntId { get; set; }

        /// <summary>
        /// 优惠金额
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// 满减金额，当优惠为满减时，优惠双字段均为满减金额
        /// </summary>
        public decimal Minus { get; set; }

        /// <summary>
        /// 项目编号，即通用项目编号
        /// </summary>
        public string ProjectNo { get; set; }
        
        /// <summary>
        /// Guid
        /// </summary>
        public string Guid { get; set; }
    }
}
