using System;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// PersonCount and IsRealtimeCheckout are strings here, while TableManageModifyOpenedTable
    /// takes PersonCount as an int. Convert the value when copying between the two.
    /// </summary>
    [Serializable]
    public class TableManageOpenTable
    {
        public TableManageOpenTable()
        {
        }
          
        /// <summary>
        /// 准备开台的台号
        /// </summary>
        public string TableNo { get; set; }
        /// <summary>
        /// 开台人数
        /// </summary>
        public string PersonCount { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo { get; set; }
        /// <summary>
        /// 操作员
        /// </summary>
        public string OperId { get; set; }
        /// <summary>
        /// 预订单号
        /// </summary>
        public string BookNo { get; set; }
        /// <summary>
        /// 结账是否实时落机台表
        /// </summary>
        public string IsRealtimeCheckout { get; set; }
        /// <summary>
        /// 服务员
        /// </summary>
        public string Waiter { get; set; }

    }
}
