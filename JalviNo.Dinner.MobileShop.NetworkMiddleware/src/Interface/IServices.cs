/*
 * Declares the member lookup, system operation and base-data download contracts.
 * SystemOperServices and MemberServices in the client middleware implement the first two.
 */
using JalviNo.Dinner.MobileShop.NetworkMiddleware.Model;

namespace JalviNo.Dinner.MobileShop.NetworkMiddleware.Interface
{
    /// <summary>
    /// 会员操作
    /// </summary>
    public interface IMemberServices
    {
        /// <summary>
        /// In MemberServices, kind "MemberNo" selects lookup by member number, and any other kind
        /// is passed to the store procedure as it is.
        /// </summary>
        APIResult GetMember(string uuid, string id, string kind);
    }

    /// <summary>
    /// 设备注册、登录
    /// </summary>
    public interface ISystemOperServices
    {
        /// <summary>
        /// All four system operations except QueryOrderNoticeServerAddress take the same
        /// Request&lt;DefaultRequest&gt; envelope. Login reads its credentials from Data.Content.
        /// </summary>
        APIResult Regist(Request<DefaultRequest> param);
        APIResult Login(Request<DefaultRequest> param);
        APIResult CheckDownloadList(Request<DefaultRequest> param);
        APIResult QueryOrderNoticeServerAddress(string uuid, string operId);
    }

    /// <summary>
    /// 基础数据下载（分页：Code 为 "notend" 表示还有下一页）
    /// </summary>
    public interface IDownloadBaseData
    {
        /// <summary>
        /// Every download takes the same envelope. The Increment variants exist only for table
        /// types, tables, dish types and dishes.
        /// </summary>
        APIResult GetPrintProject(Request<DefaultRequest> param);
        APIResult GetTableArea(Request<DefaultRequest> param);
        APIResult GetTableType(Request<DefaultRequest> param);
        APIResult GetTables(Request<DefaultRequest> param);
        APIResult GetShareTableWayInfo(Request<DefaultRequest> param);
        APIResult GetDishs(Request<DefaultRequest> param);
        APIResult GetEatWays(Request<DefaultRequest> param);
        APIResult GetSuits(Request<DefaultRequest> param);
        APIResult GetPayConfig(Request<DefaultRequest> param);
        APIResult GetTeaFee(Request<DefaultRequest> param);
        APIResult GetPublicBehaviors(Request<DefaultRequest> param);
        APIResult GetShiBie(Request<DefaultRequest> param);
        APIResult GetMaterialSeries(Request<DefaultRequest> param);
        APIResult GetPaihaoTypes(Request<DefaultRequest> param);
        APIResult GetPermission(Request<DefaultRequest> param);
        APIResult GetWarehouseInfo(Request<DefaultRequest> param);
        APIResult GetMarketers(Request<DefaultRequest> param);
        APIResult GetDishTypes(Request<DefaultRequest> param);
        APIResult GetTableTypeIncrement(Request<DefaultRequest> param);
        APIResult GetTablesIncrement(Request<DefaultRequest> param);
        APIResult GetDishTypeIncrement(Request<DefaultRequest> param);
        APIResult GetDishesIncrement(Request<DefaultRequest> param);
    }
}
