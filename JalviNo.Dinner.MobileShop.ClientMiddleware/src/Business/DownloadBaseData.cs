using System.Collections.Generic;
using System.Linq;
using JALVINO.MobilePOS.DAL;
using JalviNo.Dinner.MobileShop.NetworkMiddleware;
using JalviNo.Dinner.MobileShop.NetworkMiddleware.Interface;
using JalviNo.Dinner.MobileShop.NetworkMiddleware.Model;
using JalviNo.Dinner.MobileShop.NetworkMiddleware.Model.Pad;
using Newtonsoft.Json.Linq;
using Cybr_bt_dish = JALVINO.MobilePOS.ServiceModel.Cybr_bt_dish;
using DownloadDish = JALVINO.MobilePOS.ServiceModel.DownloadDish;
using PosDishRequest = JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DownloadDish>;
using PosRequest = JALVINO.MobilePOS.ServiceModel.Request<JALVINO.MobilePOS.ServiceModel.DefaultRequest>;

namespace JalviNo.Dinner.MobileShop.ClientMiddleware.Business
{
    /// <summary>
    /// 基础数据下载：门店库存储过程按页返回，菜品、小类、公共做法、加料类别、支付方式、操作员权限交给 027 的查询；满页时 Code 为 "notend"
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

        /// <summary>
        /// 菜品（027 的设备菜品下载 DownloadDAL.Dish：下发到本门店的菜品，门店价格），每个菜品一行
        /// </summary>
        public APIResult GetDishs(Request<DefaultRequest> param)
        {
            var result = Pos(() => new DownloadDAL().Dish(new PosDishRequest { DeviceId = param.DeviceId, Data = new DownloadDish { isMobilePOS = "Y" } }));
            if (result.Data is JArray dishes)
            {
                result.Data = dishes.ToObject<List<Cybr_bt_dish>>().Select(d => new PageDishModel
                {
                    ID = d.ch_dishno.Trim(), Code = d.vch_subno, Name = d.vch_dishname, piny = d.vch_spell, DishSpec = d.vch_spec, Price = d.num_price1,
                    seriesno = d.ch_seriesno, TypeNo = d.ch_typeno
                }).ToList();
            }
            return Page(param, result);
        }

        public APIResult GetEatWays(Request<DefaultRequest> param)
        {
            return Page(param, Query(new { param.DeviceId, param.PageIndex, param.PageSize, param.TimeStamp }));
        }

        public APIResult GetSuits(Request<DefaultRequest> param)
        {
            return Page(param, Query(new { param.DeviceId, param.PageIndex, param.PageSize, param.TimeStamp }));
        }

        /// <summary>
        /// 支付方式（027 DownloadDAL.DownloadPayModes）
        /// </summary>
        public APIResult GetPayConfig(Request<DefaultRequest> param)
        {
            return Page(param, Pos(() => new DownloadDAL().DownloadPayModes(new PosRequest { DeviceId = param.DeviceId })));
        }

        public APIResult GetTeaFee(Request<DefaultRequest> param)
        {
            return Page(param, Query(new { param.DeviceId, param.PageIndex, param.PageSize, param.TimeStamp }));
        }

        /// <summary>
        /// 公共做法（027 DownloadDAL.DownloadDishMemo）
        /// </summary>
        public APIResult GetPublicBehaviors(Request<DefaultRequest> param)
        {
            return Page(param, Pos(() => new DownloadDAL().DownloadDishMemo(new PosRequest { DeviceId = param.DeviceId })));
        }

        public APIResult GetShiBie(Request<DefaultRequest> param)
        {
            return Page(param, Query(new { param.DeviceId, param.PageIndex, param.PageSize, param.TimeStamp }));
        }

        /// <summary>
        /// 加料类别（027 DownloadDAL.DownloadDishMaterialType）
        /// </summary>
        public APIResult GetMaterialSeries(Request<DefaultRequest> param)
        {
            return Page(param, Pos(() => new DownloadDAL().DownloadDishMaterialType(new PosRequest { DeviceId = param.DeviceId })));
        }

        public APIResult GetPaihaoTypes(Request<DefaultRequest> param)
        {
            return Page(param, Query(new { param.DeviceId, param.PageIndex, param.PageSize, param.TimeStamp }));
        }

        /// <summary>
        /// 操作员权限（027 DownloadDAL.DownloadOperPur）
        /// </summary>
        public APIResult GetPermission(Request<DefaultRequest> param)
        {
            return Page(param, Pos(() => new DownloadDAL().DownloadOperPur(new PosRequest { DeviceId = param.DeviceId })));
        }

        public APIResult GetWarehouseInfo(Request<DefaultRequest> param)
        {
            return Page(param, Query(new { param.DeviceId, param.PageIndex, param.PageSize, param.TimeStamp }));
        }

        public APIResult GetMarketers(Request<DefaultRequest> param)
        {
            return Page(param, Query(new { param.DeviceId, param.PageIndex, param.PageSize, param.TimeStamp }));
        }

        /// <summary>
        /// 菜品小类（027 DownloadDAL.DishSubCls）
        /// </summary>
        public APIResult GetDishTypes(Request<DefaultRequest> param)
        {
            return Page(param, Pos(() => new DownloadDAL().DishSubCls(new PosRequest { DeviceId = param.DeviceId })));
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

        /// <summary>
        /// 027 的查询一次答全部：取出所请求的一页
        /// </summary>
        private static APIResult Page(Request<DefaultRequest> param, APIResult result)
        {
            if (result.Data is IEnumerable<object> rows)
            {
                var page = rows.Skip((param.PageIndex - 1) * param.PageSize).Take(param.PageSize).ToList();
                result.Data = page;
                result.DataCount = page.Count;
            }
            if (result.State && result.DataCount >= param.PageSize)
            {
                result.Code = "notend";
            }
            return result;
        }
    }
}
