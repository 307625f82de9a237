/*
 * Declares the member operations the store-side service exposes: login and registration, member
 * lookups, recharge and payment, points, tickets, card binding and commission queries. Most calls
 * return an APIResult, so status and data come back in one shape. The exceptions are GetMember,
 * GetMemberMini, Regist, AddMemberPointRecord and SetParameter, which return typed values or
 * nothing. Members are addressed by memberno in most calls, while lookups also accept sxid, phone
 * and openid. The Preview variants key on a deposit number, mostly paired with its type, instead
 * of a member number.
 */
using JalviNo.Dinner.KB.SocketMiddleware.Model;
using JalviNo.Dinner.SocketMiddleware.Model;
using JALVINO.BCP;
using System;

namespace JalviNo.Dinner.SocketMiddleware.Interface
{
    /// <summary>
    /// 微餐厅会员服务（门店数据库），服务端经 Socket 调用
    /// </summary>
    public interface IMemberClientService : ISocketServiceBase
    {
        APIResult BuyPlusMember(string memberno, string sxid, string plus_id, string outtradeno, DateTime tradedate);
        /// <summary>
        /// LoginRegist and Regist take the same LoginViewModel. LoginRegist answers with an
        /// APIResult, while Regist reports only success as a bool.
        /// </summary>
        APIResult LoginRegist(LoginViewModel loginViewModel);
        APIResult GetMemberInfo(string openid, string phone, string memberno, string sxid, string branchno);
        APIResult GetMemberInfoList(string openid, string phone, string sxid);
        /// <summary>
        /// There are two GetMember overloads: this one looks up by member number alone, and the
        /// four-argument one adds sxid, phone and openid. GetMemberMini also takes branchno and
        /// returns only the number, money, amount and realamount fields.
        /// </summary>
        MemberInfo GetMember(string memberno);
        MemberInfoMini GetMemberMini(string sxid, string phone, string memberno, string openid, string branchno);
        MemberInfo GetMember(string sxid, string phone, string memberno, string openid);
        bool Regist(LoginViewModel loginViewModel);
        APIResult GetDepositPresent(string memberno, string branchNo, decimal floatRecharge_amount);
        APIResult GetDepositPresentPreView(string depositno);
        APIResult GetPresent(string memberno, decimal amount);
        /// <summary>
        /// Recharge and payment share one call. The kind of operation travels in the plain strings
        /// oper_type and pay_way, so their accepted values are set by the implementing service.
        /// </summary>
        APIResult RechargeOrPay(string branchno, string sxid, string phoneno, decimal amount, decimal present_amount, string wx_flow_no, string tableno, string MarketingPlanNo, int OtherPresentID, string pay_way, string oper_type, string memberno, string empno);
        /// <summary>
        /// GetPointSecond takes only a member number and a total point figure, while GetPointFirst
        /// takes the bill context: table, bill, pay number, member data as a string, and amount.
        /// </summary>
        APIResult GetPointSecond(string memberno, decimal ldec_point_all);
        APIResult GetPointFirst(string tableno, string billno, string payno, string memberJson, decimal payamount);
        /// <summary>
        /// Member and dish-type data arrive as strings, so the caller must serialize them before
        /// the call.
        /// </summary>
        APIResult GetPointFirstBySeries(string payno, string memberJson, string dishTyoeCalcJson);
        APIResult GetPointSeriesType(string typeno);
        APIResult CheckOutPoint(string payno, string memberno, decimal point, string branchno, decimal amount);
        /// <summary>
        /// Returns void, so the caller gets no status back for the point record.
        /// </summary>
        void AddMemberPointRecord(string branchno, string memberno, decimal num_point, string cardno, string payno);
        /// <summary>
        /// The paged lists take pageIndex then pageSize. GetDishFavTicketDefine takes them the
        /// other way round (pagesize first), so positional callers must watch the order.
        /// </summary>
        APIResult GetDepositlList(string memberno, int pageIndex, int pageSize);
        APIResult GetDepositlPayList(string memberno, int pageIndex, int pageSize);
        APIResult GetPointList(string memberno, int pageIndex, int pageSize);
        APIResult GetCompanyInfo();
        /// <summary>
        /// SendTicket takes two DateTime pairs: begin/end and begin_time/end_time. SendTicketShare
        /// keeps both pairs, drops the price, message, branch, week and use-mode parameters, and
        /// adds ticket_type, share_ticketno and oldmemberno.
        /// </summary>
        APIResult SendTicket(string memberno, string vch_ticketname, DateTime begin, DateTime end, decimal num, decimal ticket_amt, decimal num_amt, DateTime begin_time, DateTime end_time, string origin, decimal num_buyprice, string ls_mess, string vch_branchno, string vch_week, string ch_usemode);
        APIResult SendTicketShare(string memberno, string vch_ticketname, DateTime begin, DateTime end, decimal num, decimal ticket_amt, decimal num_amt, DateTime begin_time, DateTime end_time, string origin, string ticket_type, string share_ticketno, string oldmemberno);
        APIResult GetTikets(string memberno, decimal adecamt, string branchno, string ch_usemode);
        APIResult GetAllTikets(string memberno, int pageIndex, int pageSize);
        APIResult GetAllUseOrLimitTikets(string memberno, int pageIndex, int pageSize);
        APIResult GetAllTiketsPreView(string ch_depositno, string ch_deposittype);
        APIResult GetDishFavTikets(string memberno, string dishnos, string branchno, string ch_usemode);
        APIResult GetPrivilege(string memberno);
        APIResult LotterySignPoint(string memberno, decimal point, string as_type);
        APIResult PointPay(string memberno, decimal point, string as_type, string payno, string as_memo_ag, string branchno);
        APIResult GetTicketInfo(string memberno, string ticketno);
        APIResult GetTicketInfoPreView(string ch_depositno, string ch_deposittype, int int_flowid);
        APIResult GetDishTicketInfo(string memberno, string ticketno, int int_id);
        APIResult GetDishTicketInfoPreview(string ch_depositno, string ch_deposittype, int int_flowid);
        APIResult GetMemberInfoForBind(string phoneno);
        /// <summary>
        /// Callers may omit branchno; it then arrives as an empty string.
        /// </summary>
        APIResult MemberChangeBind(string sxid, string phoneno, string shopId, string memberno_new, string memberno_old, string oper_type, string birthday, string wx_sub_openid, string branchno = "");
        APIResult GetDishFavTicketDefine(int pagesize, int pageindex);
        /// <summary>
        /// Dates and times are passed as strings here, unlike the DateTime values of SendTicket.
        /// </summary>
        APIResult SendDishTicket(string memberno, string dishfavno, int num, string begin, string end, string begin_time, string end_time, decimal num_buyprice, string ls_mess, string vch_branchno, string vch_ticketname);
        APIResult PointDeal(string as_memberno, decimal ldec_point);
        APIResult GetTicketTypeSetting();
        APIResult GetMemberTypes();
        APIResult GetPlusMemberTypes();
        APIResult Deposituse(string vch_memberno, string vch_depositno);
        APIResult PlusCheckOut(string payno, string memberno, decimal cost, decimal plusdisc, string branchno);
        APIResult EditMemberInfo(string memberNo, string name, string birthday, string sex, string address);
        /// <summary>
        /// Extends EditMemberInfo with idNumber, email, flavor and an Int32 is_ws.
        /// </summary>
        APIResult EditMemberInfo2(string memberNo, string name, string birthday, string sex, string address, string idNumber,string email,string flavor,Int32 is_ws);
        APIResult QueueUpdateMember(string number, string sxidoropenid, string flowid);
        APIResult GetCommissionSituation(string memberno);
        APIResult GetCommissionEtc(string memberno);
        APIResult GetCommissionUnregistered(string memberno);
        APIResult CheckTypeUse(string memberno, string branchno);
        APIResult CheckOutPrint(string billno, string payno, string tableno, string memberno, decimal num_point, string type, string kind);
        APIResult MHQDeposit(string branchno, string memberno, string vch_cardno, decimal adec_deposit, decimal adec_realamount, string pay_mode, string out_trade_no);
        APIResult MDrinkQuery(string memberno, string phoneno);
        /// <summary>
        /// int_id is passed as a string here but as an int in GetDishTicketInfo.
        /// </summary>
        APIResult SendTicketPresent( string memberno_old, string memberno_new, string tickettype, string ticketno, string int_id);
        APIResult GetPointChange(string memberno);
        /// <summary>
        /// Returns void like AddMemberPointRecord, so a failed write is not reported through a
        /// result.
        /// </summary>
        void SetParameter(string parm, string value, string explain);
        APIResult GetCanBindSecCards(string mobile);
        APIResult GetBindedSeccards(string mobile);
        APIResult GetSeccards(string openid);
        APIResult UnBindSecCards(string memberno, string openid);
        APIResult BindSecCards(string memberno, string openid);
        APIResult GetMemberGatheringPoints(string memberno);
        APIResult MemberGatheringPointsSendTicket(string memberno, string ticketno, int decpoint);
    }
}
