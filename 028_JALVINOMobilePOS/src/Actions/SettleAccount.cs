using JALVINO.MobilePOS.BLL;
using JALVINO.MobilePOS.Common;
using JALVINO.MobilePOS.ServiceModel;

namespace JALVINO.MobilePOS.Actions
{
    /// <summary>
    /// 结账管理类
    /// </summary>
    public class SettleAccount
    {
        /// <summary>
        /// Every request on this instance goes through this single CheckoutBLL, created once in the
        /// constructor and never replaced.
        /// </summary>
        private CheckoutBLL _checkoutBLL;

        /// <summary>
        /// construct
        /// </summary>
        public SettleAccount()
        {
            _checkoutBLL = new CheckoutBLL();
        }

        /// <summary>
        /// 结账检查:
        /// When UNUSUAL
        /// Code: 223
        /// </summary>
        /// <param name="request">
        /// Content
        /// { 
        ///     CheckOut: XML
        ///     <Data>
        ///        <CheckoutId></CheckoutId>
        ///        <Amount></Amount>
        ///        <MobileSpare1></MobileSpare1>
        ///     </Data>
        /// }
        /// </param>
        /// <returns>
        /// When SUCCESS
        /// Code: 200
        /// Content: CheckOut
        /// <Data>
        ///     <CheckoutId></CheckoutId>
        ///     <Amount></Amount>
        ///     <MobileSpare1></MobileSpare1>
        ///     <MobileSpare2></MobileSpare2>
        ///     <MobileSpare3></MobileSpare3>
        /// </Data>
        /// 
        /// When FAILED
        /// Code: 201
        /// Message: Error message
        /// </returns>
        public string Check<T>(T request)
            where T : Request<SettleAccountCheck>
        {
            // The JSON reply, including the codes listed above, is produced entirely by
            // CheckoutBLL; this method adds no validation or wrapping of its own.
            return _checkoutBLL.Check(request);
        }

        /// <summary>
        /// 结账撤销:
        /// When UNUSUAL
        /// Code: 227
        /// </summary>
        /// <param name="request">
        /// Content
        /// {
        ///     Amount: int,
        ///     Checkout: XML
        ///     <Data>
        ///         <CheckoutId></CheckoutId>
        ///         <Amount></Amount>
        ///         <MobileSpare1></MobileSpare1>
        ///     </Data>
        /// }
        /// </param>
        /// <returns>
        /// When SUCCESS
        /// Code: 204
        /// Content: 
        /// {
        ///     CheckoutId: string,
        ///     Amount: int,
        ///     MobileSpare1: string,
        ///     MobileSpare2: string,
        ///     MobileSpare3: string
        /// }
        /// 
        /// When FAILED
        /// Code: 205
        /// Message: Error message
        /// </returns>
        public string Cancel<T>(T request)
            where T : Request<SettleAccountCancel>
        {
            // The cancel result string is passed back untouched from CheckoutBLL, so the 204 and
            // 205 codes above depend on that class.
            return _checkoutBLL.Cancel(request);
        }

        /// <summary>
        /// 结账验券退款
        /// </summary>
        public string CheckTicket<T>(T request)
            where T : Request<SettleAccountCheckTicket>
        {
            // The request is ignored and the empty string is returned, not a JSON response, so
            // callers get no code or message from this action.
            return string.Empty;
        }

        /// <summary>
        /// 电子商务会员积分使用检查:
        /// When UNUSUAL
        /// Code: 280
        /// </summary>
        /// <param name="request">
        /// Content:
        /// {
        ///     Integral: 待使用积分数,
        ///     MobilePayType: Y: 电子钱包支付; N: POS端支付
        /// }
        /// </param>
        /// <returns>
        /// When SUCCESS
        /// Code: 201
        /// Content: 
        /// {
        ///     IntegralExchangeRMB: 兑换比例,
        ///     MemberIntegral: 顾客积分,
        ///     CheckoutOrderID：POS时的下单号
        /// }
        /// 
        /// When FAILED
        /// Code: 202
        /// Message: 错误信息
        /// </returns>
        public string MemberPointPayCheck<T>(T request)
            where T : Request<SettleAccountMemberPointPayCheck>
        {
            // The points check, with its exchange rate and member balance, is worked out in
            // CheckoutBLL; the request is handed over as is.
            return _checkoutBLL.MemberPointPayCheck(request);
        }

        /// <summary>
        /// 手机支付验证
        /// </summary>
        public string MobilePayVerification<T>(T request)
            where T : Request<SettleAccountMobilePayVerification>
        {
            // Like CheckTicket, this ignores the request and returns an empty string instead of a
            // response object.
            return string.Empty;
        }
    }
}
