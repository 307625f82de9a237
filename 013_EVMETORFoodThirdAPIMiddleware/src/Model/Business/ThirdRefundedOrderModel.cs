using System;

namespace EVMETOR.Food.ThirdAPI.Middleware.Model.Business
{
    /// <summary>
    /// 退单信息
    /// </summary>
    public class ThirdRefundedOrderModel
    {
        /// <summary>
        /// 门店编码
        /// </summary>
        public string branch_no { get; set; }

        /// <summary>
        /// POS结算流水号
        /// </summary>
        public string pay_no { get; set; }
        /// <summary>
        /// 退单操作日期
        /// </summary>
        public DateTime dt_operdate { get; set; }

        /// <summary>
        /// 流程状态
        /// </summary>
        public string state { get; set; }
    }
}
