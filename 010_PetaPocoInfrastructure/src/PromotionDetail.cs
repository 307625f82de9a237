using System;

namespace PetaPoco.Infrastructure
{
    /// <summary>
    /// 活动规则的菜品信息
    /// </summary>
    public class PromotionDetail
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
        public string SheetNo { get; set; }

        /// <summary>
        /// 活动编号
        /// </summary>
        public int IntId { get; set; }

        /// <summary>
        /// 菜品编号
        /// </summary>
        public string ItemNo { get; set; }

        /// <summary>
        /// 菜品规格
        /// </summary>
        public string ItemSpec { get; set; }

        /// <summary>
        /// 数量，01＋－1＋两种情况
        /// </summary>
        public decimal Num_Num { get; set; }

        /// <summary>
        /// Guid
        /// </summary>
        public string Guid { get; set; }
    }
}
