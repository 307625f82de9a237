namespace JALVINO.MobilePOS.Models
{
    /// <summary>
    /// 商品信息
    /// </summary>
    public class DishModel
    {
        /// <summary>
        /// 编号
        /// </summary>
        public string No { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 规则
        /// </summary>
        public string Spec { get; set; }

        /// <summary>
        /// 单位编号
        /// </summary>
        public string UnitNo { get; set; }
    }
}
