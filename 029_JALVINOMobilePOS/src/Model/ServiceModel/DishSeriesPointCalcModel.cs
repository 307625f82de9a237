using System;

namespace JALVINO.MobilePOS.Model.ServiceModel
{
    /// <summary>
    /// 菜品系列或类别折合积分Model
    /// </summary>
    [Serializable]
    public class DishSeriesPointCalcModel
    {
        /// <summary>
        /// One row of a point calculation. It carries the member type and series, the amount spent,
        /// and the integer points derived from it.
        /// </summary>
        public string MemberTypeNo { get; set; }
        /// <summary>
        /// 菜品系列或类别
        /// </summary>
        public string SeriesNo { get; set; }
        /// <summary>
        /// 系列的父级系列
        /// </summary>
        public string ParentSeriesNo { get; set; }
        /// <summary>
        /// 菜品金额
        /// </summary>
        public decimal Amount { get; set; }
        /// <summary>
        /// 积分
        /// </summary>
        public int Point { get; set; }
    }
}
