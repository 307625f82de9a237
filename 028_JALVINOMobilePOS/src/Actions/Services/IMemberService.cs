using System.Collections.Generic;
using Newtonsoft.Json;
using JALVINO.MobilePOS.BLL;
using JALVINO.MobilePOS.Common;
using JALVINO.MobilePOS.Model;
using JALVINO.MobilePOS.ServiceModel;

namespace JALVINO.MobilePOS.Actions.Services
{
    /// <summary>
    /// 会员数据相关操作接口
    /// </summary>
    public interface IMemberService
    {
        #region 信息查询

        /// <summary>
        /// 会员查询(支持会员模糊搜索,支持列表值)
        /// </summary>
        /// <param name="request">查询参数</param>
        /// <returns>查询结果</returns>
        string Query<T>(T request)
            where T : Request<MemberQuery>;
        #endregion

        #region 会员储值

        /// <summary>
        /// 储值赠送查询
        /// </summary>
        /// <param name="request">请求</param>
        /// <returns>返回</returns>
        string QueryDepositPresent<T>(T request)
            where T : Request<MemberQueryDepositPresent>;

        /// <summary>
        /// 储值明细查询
        /// </summary>
        /// <param name="request">请求</param>
        /// <returns>返回</returns>
        string QueryDepositOther<T>(T request)
           where T : Request<MemberQueryDepositOther>;

        /// <summary>
        /// 储值历史明细
        /// </summary>
        /// <param name="request">请求</param>
        /// <returns>返回</returns>
        string QueryDepositFlow<T>(T request)
           where T : Request<MemberQueryDepositFlow>;

        /// <summary>
        /// 储值
        /// </summary>
        /// <param name="request">请求</param>
        /// <returns>返回</returns>
        string Deposit<T>(T request)
           where T : Request<MemberDeposit>;
        #endregion

        #region 菜品券

        /// <summary>
        /// 菜品券（列表）
        /// </summary>
        string DishTicket<T>(T request)
            where T : Request<MemberDishTicket>;

        /// <summary>
        /// Unlike DishTicket, which returns JSON text, this returns the typed response, so callers
        /// can read the ticket list without parsing. It takes the concrete request type rather than
        /// a generic parameter.
        /// </summary>
        ServiceModel.Response<List<MemberDishTicketInfoResponse>> DishTicketInfo(Request<MemberDishTicket> request);
        #endregion

        #region 折扣券

        /// <summary>
        /// 折扣券（列表）
        /// </summary>
        string Ticket<T>(T request)
            where T : Request<MemberTicket>;

        /// <summary>
        /// 折扣券集合
        /// </summary>
        ServiceModel.Response<List<MemberTicketInfoResponse>> TicketInfo(Request<MemberTicket> request);
        #endregion

    }
}
