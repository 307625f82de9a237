namespace EVMETOR.Food.ThirdAPI.Middleware.Model.BaseData
{
    /// <summary>
    /// 菜品备注信息响应
    /// </summary>
    public class ThirdDishMemoModel
    {
        /// <summary>
        /// 备注类型
        /// </summary>
        public string memo_type { get; set; }

        /// <summary>
        /// 备注编码
        /// </summary>
        public string memo_no { get; set; }

        /// <summary>
        /// 备注名称
        /// </summary>
        public string memo_name { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        public decimal num_price { get; set; }

        /// <summary>
        /// 数量标记
        /// </summary>
        public string qty_flag { get; set; }

        /// <summary>
        /// 禁用标记
        /// </summary>
        public string stop_flag { get; set; }
    }
}
