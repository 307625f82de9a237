namespace EVMETOR.Food.ThirdAPI.Middleware
{
    /// <summary>
    /// 消息通知报文
    /// </summary>
    public class NotifyModel
    {
        /// <summary>
        /// 返回消息代码：-1异常
        /// 0收到，1发送成功，2发送失败，3异常,1002(提示翻译问题),2003(检验码问题)
        /// </summary>
        public string NotifyCode { get; set; }

        /// <summary>
        /// 返回消息
        /// </summary>
        public string NotifyMsg { get; set; }

        /// <summary>
        /// 返回数据
        /// </summary>
        public object NotifyData { get; set; }
    }
}
