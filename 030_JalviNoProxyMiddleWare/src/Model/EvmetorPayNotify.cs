namespace JalviNo.ProxyMiddleWare.Model
{
    /// <summary>
    /// 支付通知模型
    /// </summary>
    public class NotifyMain
    {
        /// <summary>
        /// Envelope of the payment notice; the payload in body is a separate string that is read as
        /// a NotifyBody.
        /// </summary>
        public string charset { set; get; }
        public string version { set; get; }
        public string code { set; get; }
        public string msg { set; get; }
        /// <summary>
        /// 交易单号
        /// </summary>
        public string evmetor_pay_id { set; get; }
        public string sign_type { set; get; }
        public string sign { set; get; }
        /// <summary>
        /// 实际数据
        /// </summary>
        public string body { set; get; }
    }

    /// <summary>
    /// Amounts and times are strings as sent; pay_result is "SUCCESS" or "FAILED" and should be
    /// compared exactly.
    /// </summary>
    public class NotifyBody
    {
        /// <summary>
        /// 银盛交易流水(方舟交易流水),也是一网通交易流水
        /// </summary>
        public string out_trade_no { set; get; }
        /// <summary>
        /// 内部唯一交易号，同方舟交易流水
        /// </summary>
        public string trade_no { set; get; }
        /// <summary>
        /// 第三方交易流水，可能为空值
        /// </summary>
        public string third_trade_no { set; get; }
        /// <summary>
        /// 订单金额
        /// </summary>
        public string total_amount { set; get; }
        /// <summary>
        /// 支付完成时间
        /// </summary>
        public string trade_time { set; get; }
        /// <summary>
        /// SUCCESS成功 FAILED失败
        /// </summary>
        public string pay_result { set; get; }
        /// <summary>
        /// 附加数据，比如分店编号，也就是我们的out_trade_no
        /// </summary>
        public string attach { set; get; }
        /// <summary>
        /// 支付方式
        /// </summary>
        public string pay_way { set; get; }
    }
}
