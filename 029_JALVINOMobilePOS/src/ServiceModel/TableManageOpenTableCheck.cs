using System;

namespace JALVINO.MobilePOS.ServiceModel
{
    /// <summary>
    /// Carries only the table number to check.
    /// </summary>
    [Serializable]
    public class TableManageOpenTableCheck
    {
        public TableManageOpenTableCheck()
        {
        }

        /// <summary>
        /// 准备开台的台号
        /// </summary>
        public string TableNo { get; set; }

    }

    /// <summary>
    /// Status is a string, so callers compare status values as text, not as numbers. Every other
    /// member is also a string and is null when not sent.
    /// </summary>
    [Serializable]
    public class OpenTableCheckResult
    {
        public OpenTableCheckResult()
        {
        }
        /// <summary>
        /// 台号状态值
        /// </summary>
        public string Status { get; set; } 
        /// <summary>
        /// 预订单号
        /// </summary>
        public string No { get; set; } 
        /// <summary>
        /// 市场类型
        /// </summary>
        public string MarketType { get; set; } 
        /// <summary>
        /// 预订人 
        /// </summary>
        public string BookPerson { get; set; } 
        /// <summary>
        /// 预订电话
        /// </summary>
        public string BookPhone { get; set; } 
        /// <summary>
        /// 状态描述或备注
        /// </summary>
        public string Remark { get; set; }
    }
}
