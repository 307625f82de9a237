/*
 * Handles member operations by splitting calls between a VipMemberBLL and the XSK IMemberService.
 * Query, deposit/present query, deposit flow and Ticket go to the BLL. Accumulated totals,
 * Deposit, dish-ticket issue and lookup, and ticket lookup go to the service. Most methods return
 * a string, but DishTicketInfo and TicketInfo return the service's typed Response lists, so
 * callers must handle two result shapes.
 */
using System.Collections.Generic;
using JALVINO.MobilePOS.Actions.Services;
using JALVINO.MobilePOS.ServiceModel;
using JALVINO.MobilePOS.BLL;

namespace JALVINO.MobilePOS.Actions
{
    public class Member : ActionBase
    {
        /// <summary>
        /// Set to the XSK MemberService in the constructor and used only for the calls not routed
        /// to vipBLL.
        /// </summary>
        private JALVINO.MobilePOS.Actions.Services.IMemberService _imemberService;
        private VipMemberBLL vipBLL;
        /// <summary>
        /// 初始化
        /// </summary>
        public Member()
            : base()
        {
            this.vipBLL = new VipMemberBLL();
            this._imemberService = new Services.XSK.MemberService();
        }
        /// <summary>
        /// 会员信息查询
        /// </summary>
        public string Query<T>(T request)
            where T : Request<MemberQuery>
        {
            return vipBLL.Query(request);
        }

        /// <summary>
        /// 会员存赠款查询
        /// </summary>
        public string QueryDepositPresent<T>(T request)
            where T : Request<MemberQueryDepositPresent>
        {
            return vipBLL.QueryDepositPresent(request);
        }

        /// <summary>
        /// 会员累计充值金额和累计消费金额查询 
        /// </summary>
        public string QueryDepositOther<T>(T request)
             where T : Request<MemberQueryDepositOther>
        {
            // Served by the service, not the BLL, unlike the two queries above it.
            return _imemberService.QueryDepositOther(request);
        }

        /// <summary>
        /// 会员查询当前时段最近交易信息  
        /// </summary>
        public string QueryDepositFlow<T>(T request)
             where T : Request<MemberQueryDepositFlow>
        {
            return vipBLL.QueryDepositFlow(request);
        }
        /// <summary>
        /// 会员存赠款变动/储值卡充值及赠送(不用验密码) 
        /// </summary>
        public string Deposit<T>(T request)
            where T : Request<MemberDeposit>
        {
            // Goes to the service; nothing in this method checks a password before forwarding.
            return _imemberService.Deposit(request);
        }

        /// <summary>
        /// 会员菜券领用/发放
        /// </summary>
        public string DishTicket<T>(T request)
            where T : Request<JALVINO.MobilePOS.ServiceModel.MemberDishTicket>
        {
            return _imemberService.DishTicket(request);
        }
        /// <summary>
        /// 会员菜券查询
        /// </summary>
        public Response<List<MemberDishTicketInfoResponse>> DishTicketInfo<T>(T request)
            where T : Request<MemberDishTicket>
        {
            // Returns the service's typed Response object rather than a string, so no conversion
            // to text happens here.
            return _imemberService.DishTicketInfo(request);
        }
        /// <summary>
        /// 会员折扣卡（折扣卡充值，折扣券发放）
        /// </summary>
        public string Ticket<T>(T request)
            where T : Request<JALVINO.MobilePOS.ServiceModel.MemberTicket>
        {
            // Issuing and recharging go through the BLL, while the matching lookup, TicketInfo,
            // goes through the service.
            return vipBLL.Ticket(request);
        }
        /// <summary>
        /// 会员折扣券查询
        /// </summary>
        public Response<List<MemberTicketInfoResponse>> TicketInfo<T>(T request)
              where T : Request<MemberTicket>
        {
            return _imemberService.TicketInfo(request);
        }
    }
}
