namespace EVMETOR.Food.ThirdAPI.Middleware.Model.Business
{
    /// <summary>
    /// 订单确认提交入参之菜品信息之菜品备注信息
    /// </summary>
    public class ThirdConfirmOrderDishMemoModel
    {
        /// <summary>
        /// 账单流水号
        /// </summary>
        public string billno { get; set; }

        /// <summary>
        /// 餐台编码
        /// </summary>
        public string tableno { get; set; }

        /// <summary>
        /// 菜品明细流水ID
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// 流水ID
        /// </summary>
        public int int_pm_id { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public string type { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        public string no { get; set; }

        /// <summary>
        /// 备注内容
        /// </summary>
        public string print_memo { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal num { get; set; }

        /// <summary>
        /// 加价
        /// </summary>
        public decimal price { get; set; }

        /// <summary>
        /// 数量标记
        /// </summary>
        public string qtyflag { get; set; }
        /// <summary>
        /// Carries no doc comment, so its values are given by the point-of-sale side. The int_pm_id
        /// field holds this memo's own flow ID, while id links it to the dish line in the same bill
        /// and table.
        /// </summary>
        public string hand { get; set; }
    }
}
