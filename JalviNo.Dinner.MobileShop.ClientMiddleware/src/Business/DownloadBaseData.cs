using System.Collections.Generic;
using System.Linq;
using JALVINO.MobilePOS.DAL;
using JalviNo.Dinner.MobileShop.NetworkMiddleware;
using JalviNo.Dinner.MobileShop.NetworkMiddleware.Interface;
using JalviNo.Dinner.MobileShop.NetworkMiddleware.Model;
using JalviNo.Dinner.MobileShop.NetworkMiddleware.Model.Pad;
using Newtonsoft.Json.Linq;
using Cybr_bt_dish = JALVINO.MobilePOS.ServiceModel.Cybr_bt_dish;
using Cybr_bt_dish_series = JALVINO.MobilePOS.ServiceModel.Cybr_bt_dish_series;
using Cybr_bt_dish_spec = JALVINO.MobilePOS.ServiceModel.Cybr_bt_dish_spec;
using Cybr_bt_dish_type = JALVINO.MobilePOS.ServiceModel.Cybr_bt_dish_type;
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
        /// 菜品（027 的设备菜品下载 DownloadDAL.Dish，按 DishCls 给设备的每个大类下载：下发到本门店的菜品，门店价格），
        /// 大类名取自 DishCls，小类名取自 DishSubCls；多规格菜品每个规格（DishMultSpec）一行，否则每个菜品一行
        /// </summary>
        public APIResult GetDishs(Request<DefaultRequest> param)
        {
            var request = new PosRequest { DeviceId = param.DeviceId };
            var series = Pos(() => new DownloadDAL().DishCls(request));
            var types = series.State ? Pos(() => new DownloadDAL().DishSubCls(request)) : series;
            var specs = types.State ? Pos(() => new DownloadDAL().DishMultSpec(request)) : types;
            if (!specs.State)
            {
                return specs;
            }
            var typeList = Rows<Cybr_bt_dish_type>(types);
            var specList = Rows<Cybr_bt_dish_spec>(specs);
            var rows = new List<PageDishModel>();
            foreach (var cls in Rows<Cybr_bt_dish_series>(series))
            {
                var dishes = Pos(() => new DownloadDAL().Dish(new PosDishRequest { DeviceId = param.DeviceId, Data = new DownloadDish { isMobilePOS = "Y", clsNo = cls.ch_seriesno } }));
                if (!dishes.State)
                {
                    return dishes;
                }
                foreach (var d in Rows<Cybr_bt_dish>(dishes))
                {
                    var dishSpecs = d.isMultSpec == "Y" ? specList.Where(s => s.ch_dishno == d.ch_dishno.Trim()).ToList() : new List<Cybr_bt_dish_spec>();
                    if (dishSpecs.Count == 0)
                    {
                        dishSpecs.Add(new Cybr_bt_dish_spec { vch_spec = d.vch_spec, num_price1 = d.num_price1.GetValueOrDefault() });
                    }
                    var typeName = typeList.FirstOrDefault(t => t.ch_typeno == d.ch_typeno)?.vch_typename;
                    rows.AddRange(dishSpecs.Select(s => new PageDishModel
                    {
                        ID = d.ch_dishno.Trim(), Code = d.vch_subno, Name = d.vch_dishname, piny = d.vch_spell, DishSpec = s.vch_spec, Price = s.num_price1,
                        seriesno = d.ch_seriesno, seriesname = cls.vch_seriesname, TypeNo = d.ch_typeno, Type = typeName
                    }));
                }
            }
            return Page(param, new APIResult { State = true, Data = rows });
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

        private static List<T> Rows<T>(APIResult result)
        {
            return (result.Data as JArray)?.ToObject<List<T>>() ?? new List<T>();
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
