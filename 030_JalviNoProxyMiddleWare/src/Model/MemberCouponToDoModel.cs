namespace JalviNo.ProxyMiddleWare.Model
{
    /// <summary>
    /// Amounts and dates here are strings, and date has no year, so callers must not sort or total
    /// them as numbers or full dates.
    /// </summary>
    public class MemberCouponToDoModel
    {
        /// <summary>
        /// 赠送优惠券编号
        /// </summary>
        public string no { set; get; }
        /// <summary>
        /// 优惠券标题
        /// </summary>
        public string title { set; get; }

        public string useDes { set; get; }
        /// <summary>
        /// 赠送日期 格式MM-dd HH:mm:ss
        /// </summary>
        public string date { set; get; }
        /// <summary>
        /// 优惠券金额
        /// </summary>
        public string money { set; get; }
        /// <summary>
        /// 使用范围描述
        /// </summary>
        public string scopeInfo { set; get; }
        public string isGeneral { set; get; }
    }
}
