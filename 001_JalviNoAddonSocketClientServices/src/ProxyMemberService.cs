/*
 * Serves WeChat member operations from the head-office repositories: registration, lookup with
 * points and coupon count, phone binding with a six-digit verification code, and paged point,
 * recharge, spend and coupon histories. Each repository call runs inside ProxyResult.Run, so
 * exceptions come back as APIResult values instead of propagating. Required arguments that are
 * null or empty are turned away with ProxyResult.Error before any query runs. Verification codes
 * live in a static dictionary shared by all instances: GetPhoneCode stores one per phone,
 * BindMemberTel_Code needs a matching entry, and a successful bind removes it.
 */
using JalviNo.ProxyMiddleWare.Interfaces;
using JalviNo.ProxyMiddleWare.Model;
using PetaPoco.Infrastructure.Core.Repositories;
using System;
using System.Collections.Concurrent;

namespace JalviNo.AddonSocketClient.Services
{
    /// <summary>
    /// 微信会员：注册、查询、绑定手机号及会员流水，读写总部库
    /// </summary>
    public class ProxyMemberService : IProxyMemberService
    {
        /// <summary>已发出的验证码（手机号 → 验证码）</summary>
        private static readonly ConcurrentDictionary<string, string> _codes = new ConcurrentDictionary<string, string>();
        /// <summary>
        /// System.Random is not thread-safe, so each Next call takes a lock on this shared
        /// instance.
        /// </summary>
        private static readonly Random _random = new Random();

        public APIResult Register(string Phone, string openID)
        {
            if (string.IsNullOrEmpty(Phone) || string.IsNullOrEmpty(openID)) return ProxyResult.Error(EnumCode.传入参数不能为空);
            return ProxyResult.Run("会员注册", () =>
            {
                string msg;
                // A false return becomes an exception carrying the repository message, which Run
                // turns into its result; when that message is empty, the enum name is used
                // instead.
                if (new MemberRepository().Reister(Phone, openID, out msg)) return msg;
                throw new InvalidOperationException(string.IsNullOrEmpty(msg) ? EnumCode.用户注册失败.ToString() : msg);
            });
        }

        public APIResult GetMember(string openId)
        {
            if (string.IsNullOrEmpty(openId)) return ProxyResult.Error(EnumCode.获取用户OpenID失败);
            return ProxyResult.Run("会员信息", () =>
            {
                var repository = new MemberRepository();
                var member = repository.GetMemberByUnionId(openId);
                // A points value that does not parse as a decimal is reported as 0 instead of
                // failing the lookup.
                member.point = decimal.TryParse(repository.GetMemberPoint(member.memberNo), out var point) ? point : 0;
                member.ticketCount = repository.GetMember_ticketCount(member.memberNo);
                return member;
            });
        }

        public APIResult GetPhoneCode(string Phone)
        {
            if (string.IsNullOrEmpty(Phone)) return ProxyResult.Error(EnumCode.传入参数不能为空);
            var result = ProxyResult.Run("发送验证码", () => new MemberRepository().ExistsMemberPhone(Phone));
            // A repository exception is returned as it is; only a query that succeeds with false
            // as its data means the phone is unknown.
            if (!result.State) return result;
            if (!(bool)result.Data) return ProxyResult.Error(EnumCode.用户手机号不存在);
            string code;
            // Next excludes its upper bound, so codes run from 100000 to 999999 and always have
            // six digits.
            lock (_random) code = _random.Next(100000, 1000000).ToString();
            // Assigning through the indexer overwrites any earlier code for the same phone, so
            // only the latest code can be verified.
            _codes[Phone] = code;
            result.Success(code);
            return result;
        }

        public APIResult BindMemberTel(string openId, string Phone)
        {
            if (string.IsNullOrEmpty(openId) || string.IsNullOrEmpty(Phone)) return ProxyResult.Error(EnumCode.传入参数不能为空);
            var result = ProxyResult.Run("绑定手机号", () => new MemberRepository().BindMemberTel(openId, Phone));
            // A call that succeeds with null data is treated as no member having that phone.
            return result.State && result.Data == null ? ProxyResult.Error(EnumCode.用户手机号不存在) : result;
        }

        public APIResult BindMemberTel_Code(string Code, string openId, string Phone)
        {
            if (string.IsNullOrEmpty(Code) || string.IsNullOrEmpty(Phone)) return ProxyResult.Error(EnumCode.传入参数不能为空);
            string sent;
            // Fails when no code is stored for this phone or the text differs; the comparison is
            // exact and case-sensitive.
            if (!_codes.TryGetValue(Phone, out sent) || sent != Code) return ProxyResult.Error(EnumCode.验证码错误);
            var result = BindMemberTel(openId, Phone);
            // The code is removed only after a successful bind, so a failed bind leaves it in
            // place for a retry.
            if (result.State) _codes.TryRemove(Phone, out sent);
            return result;
        }

        public APIResult GetPointList(string memberNo, int startIndex, int endIndex)
        {
            return ProxyResult.Run("积分记录", () => new MemberPointRepository().GetPointList(memberNo, startIndex, endIndex));
        }

        public APIResult GetRechargeLog(string memberNo, int startIndex, int endIndex)
        {
            return ProxyResult.Run("充值记录", () => new MemberDepositRepository().GetRechargeLog(memberNo, startIndex, endIndex));
        }

        public APIResult GetAmountLog(string memberNo, int startIndex, int endIndex)
        {
            return ProxyResult.Run("消费记录", () => new MemberAmountRepository().GetAmountLog(memberNo, startIndex, endIndex));
        }

        /// <summary>
        /// Type 为 "1" 时查已过期的券，否则查可用的券
        /// </summary>
        public APIResult GetCouponLog(string Type, string memberNo, int startIndex, int endIndex)
        {
            var repository = new MemberCouponRepository();
            // Any Type other than exactly "1", null included, selects the usable coupons.
            return ProxyResult.Run("优惠券记录", () => Type == "1"
                ? repository.GetCouponLog_Expired(memberNo, startIndex, endIndex)
                : repository.GetCouponLog(memberNo, startIndex, endIndex));
        }

        public APIResult TestMQ(string str)
        {
            // Echoes the input back as the result data without touching the database.
            var result = new APIResult();
            result.Success(str);
            return result;
        }

        public APIResult QueryCode(string Phone)
        {
            string code;
            // A null or empty phone and a phone with no stored code both produce the
            // verification-code error.
            if (string.IsNullOrEmpty(Phone) || !_codes.TryGetValue(Phone, out code)) return ProxyResult.Error(EnumCode.验证码错误);
            var result = new APIResult();
            result.Success(code);
            return result;
        }
    }
}
