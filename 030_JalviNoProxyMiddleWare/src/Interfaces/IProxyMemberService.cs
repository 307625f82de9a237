/*
 * Declares the member calls: registration, lookup, phone code and binding, and paged point,
 * recharge, amount and coupon histories. Every method returns an APIResult, so a caller checks
 * State and Code before reading Data, whose shape differs per method.
 */
using JALVINO.BCP;
using JalviNo.ProxyMiddleWare.Model;
using System;

namespace JalviNo.ProxyMiddleWare.Interfaces
{
    /// <summary>
    /// Inherits ISocketServiceBase, so an implementation takes on that contract as well as these
    /// members.
    /// </summary>
    public interface IProxyMemberService: ISocketServiceBase
    {
        /// <summary>
        /// 会员注册接口
        /// </summary>
        /// <param name="Phone">手机号</param>
        /// <param name="openID">OpenID</param>
        APIResult Register(string Phone, string openID);
        /// <summary>
        /// 获取会员信息
        /// </summary>
        APIResult GetMember(string openId);
        /// <summary>
        /// 发送验证码
        /// </summary>
        APIResult GetPhoneCode(string Phone);
        /// <summary>
        /// 绑定会员手机号
        /// </summary>
        APIResult BindMemberTel(string openId, string Phone);
        /// <summary>
        /// 绑定会员手机号2
        /// </summary>
        APIResult BindMemberTel_Code(string Code, string openId, string Phone);

        /// <summary>
        /// The four history queries page by member number with startIndex and endIndex;
        /// GetCouponLog also takes a Type string first.
        /// </summary>
        APIResult GetPointList(string memberNo, int startIndex, int endIndex);

        APIResult GetRechargeLog(string memberNo, int startIndex, int endIndex);

        APIResult GetAmountLog(string memberNo, int startIndex, int endIndex);

        APIResult GetCouponLog(string Type, string memberNo, int startIndex, int endIndex);
        /// <summary>
        /// 测试MQ
        /// </summary>
        APIResult TestMQ(string str);
        /// <summary>
        /// 验证码是否正确
        /// </summary>
        APIResult QueryCode(string Phone);
    }
}
