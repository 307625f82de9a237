using System.Collections.Generic;

namespace EVMETOR.Food.ThirdAPI.Middleware.Model
{
    /// <summary>
    /// An order for one table, holding its dish lines.
    /// </summary>
    public class OrderModel
    {
        /// <summary>
        /// 桌台编号
        /// </summary>
        public string tableno { get; set; }
        /// <summary>
        /// 订单明细
        /// </summary>
        public List<OrderDetail> Details { get; set; }
    }

    /// <summary>
    /// One dish line. The amt value is set on its own, and nothing here derives it from price ×
    /// count.
    /// </summary>
    public class OrderDetail
    {
        /// <summary>
        /// 菜品-商品编号
        /// </summary>
        public string dishno { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        public string spec { get; set; }

        /// <summary>
        /// 单价
        /// </summary>
        public decimal price { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public decimal count { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public decimal amt { get; set; }
    }
}
