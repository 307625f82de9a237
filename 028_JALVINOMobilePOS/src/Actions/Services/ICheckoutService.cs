using JALVINO.MobilePOS.ServiceModel;

namespace JALVINO.MobilePOS.Actions.Services
{
    /// <summary>
    /// 结账相关动作
    /// </summary>
    public interface ICheckoutService
    {
        /// <summary>
        /// 结账检测
        /// </summary>
        /// <param name="request">请求对象</param>
        /// <returns>返回</returns>
        string Check<T>(T request)
            where T : Request<SettleAccountCheck>;

        /// <summary>
        /// 结账单反结
        /// </summary>
        /// <param name="request">反结对象</param>
        /// <returns>返回结果</returns>
        string Cancel<T>(T request)
            where T : Request<SettleAccountCancel>;

        /// <summary>
        /// 买单
        /// </summary>
        /// <param name="request">请求</param>
        /// <returns>返回</returns>
        string CheckTicket<T>(T request)
            where T : Request<SettleAccountCheckTicket>;

        /// <summary>
        /// 微付通结账
        /// </summary>
        /// <param name="request">微付通结账</param>
        /// <returns>返回</returns>
        string MobilePayVerification<T>(T request)
            where T : Request<SettleAccountMobilePayVerification>;

        /// <summary>
        /// 会员积分支付
        /// </summary>
        /// <param name="request">积分支付请求</param>
        /// <returns>返回</returns>
        string MemberPointPayCheck<T>(T request)
            where T : Request<SettleAccountMemberPointPayCheck>;
    }
}
