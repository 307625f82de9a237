using System;

namespace JalviNo.ProxyMiddleWare.Model
{
    /// <summary>
    /// Amounts are strings, so totals need parsing first; date is a full DateTime, unlike the
    /// coupon log.
    /// </summary>
    public class MemberDepositToDoModel
    {
        /// <summary>
        /// 充值金额
        /// </summary>
        public string recharge { set; get; }
        /// <summary>
        /// 赠送金额
        /// </summary>
        public string presented { set; get; }
        /// <summary>
        /// 日期
        /// </summary>
        public DateTime date { set; get; }
    }
}
