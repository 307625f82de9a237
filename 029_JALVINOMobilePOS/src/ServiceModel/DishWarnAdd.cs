namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// 增加沽清菜
    /// </summary>
    public class DishWarnAdd
    {
        /// <summary>
        /// 菜品编码
        /// </summary>
        public string ch_dishno { get; set; }

        /// <summary>
        /// 菜品规格名
        /// </summary>
        public string vch_spec { get; set; }

        /// <summary>
        /// 报线数
        /// </summary>
        public decimal num_warn { get; set; }

        /// <summary>
        /// 超多少数量停售
        /// </summary>
        public decimal num_warn_inform { get; set; }

        /// <summary>
        /// 开始时间(精确到天)
        /// </summary>
        public string dt_operdate { get; set; }

        /// <summary>
        /// 结束时间(精确到天)
        /// </summary>
        public string dt_end { get; set; }

        /// <summary>
        /// 操作员ID
        /// </summary>
        public string operID { get; set; }
    }
}
