using JalviNo.Dinner.MobileShop.NetworkMiddleware;
using JalviNo.Dinner.MobileShop.NetworkMiddleware.Interface;
using JalviNo.Dinner.MobileShop.NetworkMiddleware.Model;

namespace JalviNo.Dinner.MobileShop.ClientMiddleware.Business
{
    /// <summary>
    /// 基础数据下载：门店库存储过程按页返回；满页时 Code 为 "notend"
    /// </summary>
    public class DownloadBaseData : ServiceBase, IDownloadBaseData
    {
        public APIResult GetPrintProject(Request<DefaultRequest> param)
        {
            return Page(param, Query(new { param.DeviceId, param.PageIndex, param.PageSize, param.TimeStamp }));
        }

        public APIResult GetTableArea(Request<DefaultRequest> param)
        {
            return Page(param, Query(new { param.DeviceId, param.PageIndex, param.PageSize, param.TimeStamp }));
        }

        public APIResult GetTableType(Request<DefaultRequest> param)
        {
            return Page(param, Query(new { param.DeviceId, param.PageIndex, param.PageSize, param.TimeStamp }));
        }

        public APIResult GetTables(Request<DefaultRequest> param)
        {
            return Page(param, Query(new { param.DeviceId, param.PageIndex, param.PageSize, param.TimeStamp }));
        }

        public APIResult GetShareTableWayInfo(Request<DefaultRequest> param)
        {
            return Page(param, Query(new { param.DeviceId, param.PageIndex, param.PageSize, param.TimeStamp }));
        }

        public APIResult GetDishs(Request<DefaultRequest> param)
        {
            return Page(param, Query(new { param.DeviceId, param.PageIndex, param.PageSize, param.TimeStamp }));
        }

        public APIResult GetEatWays(Request<DefaultRequest> param)
        {
            return Page(param, Query(new { param.DeviceId, param.PageIndex, param.PageSize, param.TimeStamp }));
        }

        public APIResult GetSuits(Request<DefaultRequest> param)
        {
            return Page(param, Query(new { param.DeviceId, param.PageIndex, param.PageSize, param.TimeStamp }));
        }

        public APIResult GetPayConfig(Request<DefaultRequest> param)
        {
            return Page(param, Query(new { param.DeviceId, param.PageIndex, param.PageSize, param.TimeStamp }));
        }

        public APIResult GetTeaFee(Request<DefaultRequest> param)
        {
            return Page(param, Query(new { param.DeviceId, param.PageIndex, param.PageSize, param.TimeStamp }));
        }

        public APIResult GetPublicBehaviors(Request<DefaultRequest> param)
        {
            return Page(param, Query(new { param.DeviceId, param.PageIndex, param.PageSize, param.TimeStamp }));
        }

        public APIResult GetShiBie(Request<DefaultRequest> param)
        {
            return Page(param, Query(new { param.DeviceId, param.PageIndex, param.PageSize, param.TimeStamp }));
        }

        public APIResult GetMaterialSeries(Request<DefaultRequest> param)
        {
            return Page(param, Query(new { param.DeviceId, param.PageIndex, param.PageSize, param.TimeStamp }));
        }

        public APIResult GetPaihaoTypes(Request<DefaultRequest> param)
        {
            return Page(param, Query(new { param.DeviceId, param.PageIndex, param.PageSize, param.TimeStamp }));
        }

        public APIResult GetPermission(Request<DefaultRequest> param)
        {
            return Page(param, Query(new { param.DeviceId, param.PageIndex, param.PageSize, param.TimeStamp }));
        }

        public APIResult GetWarehouseInfo(Request<DefaultRequest> param)
        {
            return Page(param, Query(new { param.DeviceId, param.PageIndex, param.PageSize, param.TimeStamp }));
        }

        public APIResult GetMarketers(Request<DefaultRequest> param)
        {
            return Page(param, Query(new { param.DeviceId, param.PageIndex, param.PageSize, param.TimeStamp }));
        }

        public APIResult GetDishTypes(Request<DefaultRequest> param)
        {
            return Page(param, Query(new { param.DeviceId, param.PageIndex, param.PageSize, param.TimeStamp }));
        }

        public APIResult GetTableTypeIncrement(Request<DefaultRequest> param)
        {
            return Page(param, Query(new { param.DeviceId, param.PageIndex, param.PageSize, param.TimeStamp }));
        }

        public APIResult GetTablesIncrement(Request<DefaultRequest> param)
        {
            return Page(param, Query(new { param.DeviceId, param.PageIndex, param.PageSize, param.TimeStamp }));
        }

        public APIResult GetDishTypeIncrement(Request<DefaultRequest> param)
        {
            return Page(param, Query(new { param.DeviceId, param.PageIndex, param.PageSize, param.TimeStamp }));
        }

        public APIResult GetDishesIncrement(Request<DefaultRequest> param)
        {
            return Page(param, Query(new { param.DeviceId, param.PageIndex, param.PageSize, param.TimeStamp }));
        }

        private static APIResult Page(Request<DefaultRequest> param, APIResult result)
        {
            if (result.State && result.DataCount >= param.PageSize)
            {
                result.Code = "notend";
            }
            return result;
        }
    }
}
